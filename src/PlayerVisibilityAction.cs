/*
 * Hides or shows the player's "Model" child object on each Execute, but only when the
 * application's character class is neither "Mortal" nor "Immortal". A static flag records whether
 * the model is hidden, so every instance shares one state.
 */
using UnityEngine;

public class PlayerVisibilityAction : ToggleAction
{
    public override string Caption
    {
        get
        {
            return "Toggle Hide Player";
        }
        set
        {

        }
    }

    public override bool IsHoldable
    {
        get
        {
            // Execute checks this same rule, so for these two classes nothing happens.
            return GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Mortal" && GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Immortal";
        }
    }

    public override string Category
    {
        get
        {
            return EQBECHFPKAI(110);
        }
        set
        {

        }
    }

    public override bool IsEnabled
    {
        get
        {
            return true;
        }
    }

    public override string Label
    {
        get
        {
            return "";
        }
    }

    /// <summary>
    /// Set to true after hiding and false after showing. It starts false, so the first Execute
    /// hides the model.
    /// </summary>
    public static bool toggleState;

    /// <summary>
    /// The category (icon name) for the given string id; this action has none, like the other key-bound toggles.
    /// </summary>
    private static string EQBECHFPKAI(int id)
    {
        return "";
    }

    public override void Execute()
    {
        if (this.IsHoldable)
        {
            // If the player has no child named "Model", Find returns null and reading gameObject
            // throws.
            GameObject gameObject = GameObjectSingleton<ApplicationController>.Instance.Player.transform.Find("Model").gameObject;
            if (!PlayerVisibilityAction.toggleState)
            {
                gameObject.SetActive(false);
                PlayerVisibilityAction.toggleState = true;
                return;
            }
            gameObject.SetActive(true);
            PlayerVisibilityAction.toggleState = false;
        }
    }

    /// <summary>
    /// Every PlayerVisibilityAction equals every other, whatever its state.
    /// </summary>
    public override bool Equals(object FBFAFKJEDPB)
    {
        return FBFAFKJEDPB is PlayerVisibilityAction;
    }
}
