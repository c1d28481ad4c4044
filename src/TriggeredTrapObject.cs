/*
 * Plays the trap's "Trigger" or "Reset" clip on TrapAnimator when an "IsTriggered" change arrives
 * as a name and a boolean.
 */
using UnityEngine;

public class TriggeredTrapObject : MonoBehaviour
{
    public Animation TrapAnimator;
    void NotifyObjectPropertyChanged(params object[] args)
    {
        bool expected = true;
        // args must hold a string then a bool, or these casts throw.
        string propertyName = (string)args[0];
        bool value = (bool)args[1];
        if (propertyName == "IsTriggered")
        {
            if (value)
            {
                if (value == expected)
                {
                    TrapAnimator.Play("Trigger");
                    return;
                }
            }
            else
            {
                // False plays "Reset"; other property names do nothing.
                TrapAnimator.Play("Reset");
            }
        }
    }
}
