/*
 * Controls the in-game HUD. Start registers this component with ApplicationController and hides
 * its GameObject unless the app state is Game; other code then drives panels through its methods:
 * stance, combat indicator, targeting panels, system messages and UI scale. Static helpers load
 * atlases and textures by name. Atlases are cached in a shared static dictionary. Textures are
 * looked up first in each loaded custom asset bundle and then in Resources under a matching
 * folder. ProcessLabelText replaces "[$key]" tokens in label text with localized strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Handles the top level HUD controls
/// </summary>
public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Game interface controls
    /// </summary>
    public GameObject HUDParent = null;
    public GameObject CommonUIParent = null;
    public GameObject EditModeHUDParent = null;
    public GameObject OverheadPanelParent = null;
    public GameObject ObjectOverheadPanelPrefab = null;
    public GameObject OverheadChatElementPrefab = null;
    public GameObject OverheadCombatElementPrefab = null;
    public GameObject VisualizerCubePrefab = null;

    public ClientObjectTransformEditor ClientObjectTransformEditorParent = null;
    public InfoSystemMessagePanel InfoSystemMessagePanel = null;
    public EventSystemMessagePanel EventSystemMessagePanel = null;
    public SettingsPanel SettingsPanel = null;
    public ActionPanel ActionPanel = null;
    public PlayerStatusBars StatusBarPanel = null;
    public RadialMenu RadialMenuPanel = null;
    public ContextMenuPanel ContextMenuPanel = null;
    public TargetPanel TargetPanel = null;
    public InGameStore InGameStorePanel = null;
    public StanceElement AggressiveStanceElement = null;
    public StanceElement PassiveStanceElement = null;
    public StanceElement DefensiveStanceElement = null;
    public CombatToggle ActionCombatToggle = null;
    public GameObject TargetObjPanel = null;
    public GameObject TargetLocPanel = null;

    public UIAnchor TopLeftAnchor = null;

    public GameObject EquipmentScenePrefab = null;
    
    public GameObject FrozenScreenTexturePrefab = null;
    public UILabel VersionLabel = null;

    public UIAtlas[] AtlasLibrary = null;
    /// <summary>
    /// Static, so the cache is shared by every GameUI instance and lives as long as the type, not
    /// the component; GetAtlas fills it on demand.
    /// </summary>
    public static Dictionary<string, UIAtlas> DynamicAtlasLibrary =
        new Dictionary<string, UIAtlas>();
    
    public ChatWindow ChatWindow = null;

    /// <summary>
    /// Serializable so that MapLibrary entries can be edited as plain data in the Unity inspector.
    /// </summary>
    [Serializable]
    public class MapInfo
    {
        public string MapName;
        public Vector2 MapTextureSize;
        public Vector2 MapOffset;
        public float MapScale;
    }

    public MapInfo[] MapLibrary = null;

    public MenuOption[] MapBundles
    {
        get
        {
            return this.mapBundles;
        }
        set
        {
            this.mapBundles = value;
        }
    }

    private MenuOption[] mapBundles = null;
    private UIRoot rootPanel = null;
    /// <summary>
    /// Looks up the UIRoot on this same GameObject on first use and caches it; if none is attached,
    /// it stays null and every access looks it up again.
    /// </summary>
    public UIRoot RootPanel
    {
        get
        {
            if (this.rootPanel == null)
            {
                this.rootPanel = this.GetComponent<UIRoot>();
            }
            return this.rootPanel;
        }
    }

    public float ActiveRootHeight
    {
        get
        {
            return RootPanel.activeHeight;
        }
    }

    /// <summary>
    /// UI units per screen pixel, from the root height that SetUIScale sets.
    /// </summary>
    public float ELJOJNKBAGO
    {
        get
        {
            // The int height is cast to float before dividing by the int Screen.height. Example:
            // an active height of 1080 on a 720-pixel screen gives 1.5.
            return (float)RootPanel.activeHeight / Screen.height;
        }
    }

    /// <summary>
    /// Matching is case-sensitive and exact; any other string, including null, falls through and
    /// returns null.
    /// </summary>
    public StanceElement GetStanceElement(String stance)
    {
        StanceElement element = null;

        switch (stance)
        {
            case "Aggressive":
                element = this.AggressiveStanceElement;
                break;
            case "Defensive":
                element = this.DefensiveStanceElement;
                break;
            case "Passive":
                element = this.PassiveStanceElement;
                break;
            default:
                break;
        }

        return element;
    }

    public void SetCombatIndicator(Boolean inCombat)
    {
        ActionCombatToggle.IsCombatActive = inCombat;
    }

    public void Start()
    {
        // Registration comes first, so ApplicationController holds this instance even when the
        // state check below deactivates the GameObject.
        ApplicationController.Instance.GameUI = this;
        if (FloatingPanelManager.Instance == null)
        {
            Debug.LogError("Unabled to find FloatingPanelManager component in the scene");
        }
        if (ApplicationController.Instance.LoginEventHandler
            != ApplicationController.AppState.Game)
        {
            gameObject.SetActive(false);
        }
        if (VersionLabel != null)
        {
            VersionLabel.text = "Alpha v" + ApplicationController.c_clientVersion;
        }
    }

    public void HandleSystemMessageEvent(String message)
    {
        // With no panel assigned, the message is dropped without any error.
        if (this.EventSystemMessagePanel != null)
        {
            this.EventSystemMessagePanel.AddEvent(message);
        }
    }
    public void HandleSystemMessageInfo(String message)
    {
        if (this.InfoSystemMessagePanel != null)
        {
            this.InfoSystemMessagePanel.AddEvent(message);
        }
    }
    public void DisableFixedUI()
    {
        this.HUDParent.SetActive(false);
        // The default tooltip is reparented under the floating-panel top-left anchor, so it keeps
        // a parent that this method does not deactivate.
        Tooltip.mDefaultTooltip.transform.parent =
            FloatingPanelManager.Instance.GetPanelAnchor(UIAnchor.AnchorPosition.TopLeft).transform;
        CommonUIParent.SetActive(false);
    }

    public void UpdateTargetRequestType(InputController.TargetRequestType2 requestType)
    {
        // Location requests show only the location panel; the three object-style requests show
        // only the object panel; any other request type hides both.
        if (requestType == InputController.TargetRequestType2.ServerLoc)
        {
            TargetObjPanel.SetActive(false);
            TargetLocPanel.SetActive(true);
        }
        else if (requestType == InputController.TargetRequestType2.ServerAnyObj
            || requestType == InputController.TargetRequestType2.ServerDynObj
            || requestType == InputController.TargetRequestType2.Attack)
        {
            TargetObjPanel.SetActive(true);
            TargetLocPanel.SetActive(false);
        }
        else
        {
            TargetObjPanel.SetActive(false);
            TargetLocPanel.SetActive(false);
        }
    }

    public void SetCombatStance(String stance)
    {
        // Exactly one element ends up active for a recognized stance; an unrecognized string
        // deactivates all three. All three fields must be assigned, or the assignment throws.
        this.AggressiveStanceElement.IsActive = (stance == "Aggressive") ? true : false;
        this.PassiveStanceElement.IsActive = (stance == "Passive") ? true : false;
        this.DefensiveStanceElement.IsActive = (stance == "Defensive") ? true : false;
    }
    
    public void SetUIScale(float scale)
    {
        // Linear map from scale to manual height between 1080 and 768: 0 gives 1080, 0.5 gives 768
        // + 0.5 × 312 = 924, and 1 gives 768. Values outside 0 to 1 go past those bounds, and the
        // cast truncates.
        float a = 1f - scale;
        float c = 1080f - 768f;
        RootPanel.manualHeight = (int)(768f + (a * c));

        // At exactly 0, Flexible scaling is used, so the manual height computed above is not the
        // one the root uses; any other value uses Constrained.
        if (scale == 0)
        {
            RootPanel.scalingStyle = UIRoot.ScalingStyle.Flexible;
        }
        else
        {
            RootPanel.scalingStyle = UIRoot.ScalingStyle.Constrained;
        }
    }

    public static UIAtlas GetAtlas(string atlasName)
    {
        UIAtlas atlas;
        // A null name makes the Dictionary lookup throw ArgumentNullException.
        if (!DynamicAtlasLibrary.TryGetValue(atlasName, out atlas))
        {
            GameObject atlasObject = Resources.Load("UIAtlas/" + atlasName, typeof(GameObject)) as GameObject;
            // A failed load caches nothing, so the next call tries Resources again. A prefab
            // without a UIAtlas component caches null, and later calls return that null without
            // reloading.
            if (atlasObject != null)
            {
                atlas = atlasObject.GetComponent<UIAtlas>();
                DynamicAtlasLibrary[atlasName] = atlas;
            }
        }

        return atlas;
    }

    public static Texture2D GetSpriteTextureForClientId(UInt32 clientId, Boolean useMask = false)
    {
        // Example: client id 42 with useMask gives "Object42_Mask", looked up as
        // "Assets/UI/Items/Object42_Mask.png" in bundles and "UI/Items/Object42_Mask" in
        // Resources.
        string spriteName = "Object" + clientId;
        if (useMask)
        {
            spriteName += "_Mask";
        }

        // Downloaded bundles are checked before built-in resources. The first bundle in dictionary
        // order that holds the texture wins. Records with no loaded bundle are skipped.
        if (ApplicationController.Instance.CustomBundles != null)
        {
            foreach (KeyValuePair<string, SceneRecord> entry in ApplicationController.Instance.CustomBundles.Entries)
            {
                if (entry.Value.Bundle != null)
                {
                    Texture2D texture = entry.Value.Bundle.LoadAsset<Texture2D>("Assets/UI/Items/" + spriteName + ".png");
                    if (texture != null)
                    {
                        return texture;
                    }
                }
            }
        }

        // No type is passed to Resources.Load here, so an asset at that path that is not a
        // Texture2D yields null through the as-cast.
        return Resources.Load("UI/Items/" + spriteName) as Texture2D;
    }
    /// <summary>
    /// Same bundle-then-Resources lookup as the item sprites, using the Maps folder; null is
    /// returned when neither source has the texture.
    /// </summary>
    public static Texture2D GetMapTexture(string mapName)
    {
        if (ApplicationController.Instance.CustomBundles != null)
        {
            foreach (KeyValuePair<string, SceneRecord> entry in ApplicationController.Instance.CustomBundles.Entries)
            {
                if (entry.Value.Bundle != null)
                {
                    Texture2D texture = entry.Value.Bundle.LoadAsset<Texture2D>("Assets/UI/Maps/" + mapName + ".png");
                    if (texture != null)
                    {
                        return texture;
                    }
                }
            }
        }

        return Resources.Load("UI/Maps/" + mapName, typeof(Texture2D)) as Texture2D;
    }
    /// <summary>
    /// Same lookup order as GetMapTexture, using the Textures folder.
    /// </summary>
    public static Texture2D GetUITexture(string textureName)
    {
        if (ApplicationController.Instance.CustomBundles != null)
        {
            foreach (KeyValuePair<string, SceneRecord> entry in ApplicationController.Instance.CustomBundles.Entries)
            {
                if (entry.Value.Bundle != null)
                {
                    Texture2D texture = entry.Value.Bundle.LoadAsset<Texture2D>("Assets/UI/Textures/" + textureName + ".png");
                    if (texture != null)
                    {
                        return texture;
                    }
                }
            }
        }

        return Resources.Load("UI/Textures/" + textureName, typeof(Texture2D)) as Texture2D;
    }
    public static Texture2D GetLoadingTexture(string textureName)
    {
        // Logs on every call, whether or not a texture is found.
        Debug.Log("Getting loading texture");

        if (ApplicationController.Instance.CustomBundles != null)
        {
            foreach (KeyValuePair<string, SceneRecord> entry in ApplicationController.Instance.CustomBundles.Entries)
            {
                if (entry.Value.Bundle != null)
                {
                    Texture2D texture = entry.Value.Bundle.LoadAsset<Texture2D>("Assets/UI/Loading/" + textureName + ".png");
                    if (texture != null)
                    {
                        return texture;
                    }
                }
            }
        }

        return Resources.Load("UI/Loading/" + textureName, typeof(Texture2D)) as Texture2D;
    }

    public static string ProcessLabelText(string text)
    {
        if (text == null)
        {
            return null;
        }
        // Holds the index of the most recent "[$" opener, or -1 when no token is open.
        int i = -1;
        for (int l = 0, j = text.Length; l < j; l++)
        {
            char c = text[l];
            if (c == '[' && (text.Length > (l + 1)))
            {
                // Opens a token only if at least two characters follow the "[$", so a key of at
                // least one character plus a closing bracket can fit. A later "[$" replaces an
                // earlier opener.
                if ((text[(l + 1)] == '$') && (text.Length > (l + 3)))
                {
                    i = l;
                }
            }
            else
            {
                // A ']' only matters while an opener is recorded; brackets outside tokens are
                // copied through unchanged.
                if ((c == ']') && (i != -1))
                {
                    if ((l - i) >= 3)
                    {
                        // The key is the text between "[$" and "]". Example: "[$ab]" at index 0
                        // with ']' at 4 gives Substring(2, 2) = "ab".
                        string s = text.Substring((i + 2), ((l - i) - 2));
                        string a = Localization.Get(s, true);
                        // When Localization returns the key unchanged, the token is left in the
                        // text as written.
                        if (a != s)
                        {
                            // The tail starts after the opener, key and closing bracket, which is
                            // i + key length + 3 characters in.
                            text = (text.Substring(0, i) + a) + text.Substring((i + s.Length) + 3);
                            // Moves the index to the last inserted character so scanning continues
                            // after the inserted text: "[$ab]" at 0 replaced by "xyz" leaves l at 2.
                            l += (a.Length - s.Length) - 3;
                            // The loop bound is refreshed because the replacement may have changed
                            // the text length.
                            j = text.Length;
                            i = -1;
                        }
                    }
                }
            }
        }
        return text;
    }
}
