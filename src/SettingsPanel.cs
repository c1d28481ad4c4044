/*
 * Drives a settings window: audio sliders, graphics choices, game options, mouse control schemes
 * and a scrolling list of keyboard bindings. Start fills every widget from PlayerPrefs, falling
 * back to the live engine, FMOD or static game state when a key is absent. Audio sliders, option
 * toggles and chat sizes take effect and are saved as soon as they change. Quality, resolution,
 * fullscreen, ambient occlusion, water reflections and the FPS cap are only staged in fields,
 * which enable the Apply button. OnApplyClicked then compares each staged value with its
 * `AtStartup` field, applies and saves the ones that differ, and disables Apply again. Update
 * pages the keyboard list from the scroll bar through UpdateControlList.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class SettingsPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so code that reads it before this panel's first Start sees no
    /// instance from this panel.
    /// </summary>
    public static SettingsPanel Instance;

    public GameObject RemapDialog;

    public UIImageButton AudioButton;
    public UIImageButton GraphicsButton;
    public UIImageButton OptionsButton;
    public UIImageButton MouseControlButton;
    public UIImageButton KeyboardControlButton;

    public GameObject AudioParent;
    public GameObject GraphicsParent;
    public GameObject OptionsParent;
    public GameObject MouseControlParent;
    public GameObject KeyboardControlParent;

    public UISlider MasterWidget;
    public UISlider SoundWidget;
    public UISlider MusicWidget;
    public UISlider AmbienceWidget;
    public UISlider ScaleWidget;

    public UIPopupList QualityWidget;
    public UIPopupList ResolutionWidget;
    public UIToggle FullscreenWidget;
    public UIToggle AmbientOcclusionWidget;
    public UIToggle WaterReflectionsWidget;

    public UIImageButton ApplyButton;

    public UIToggle TargetQuickKeys;
    public UIToggle AutozoomEnabled;
    public UIToggle AutotargetButton;
    public UIPopupList OverheadChatSizeWidget;
    public UIPopupList ChatWindowSizeWidget;

    public UIToggle WASDButton;
    public UIToggle DefaultButton;
    public GameObject WASDControlsRoot;
    public GameObject DefaultControlsRoot;

    public GameObject KeyboardControlListRoot;
    public GameObject KeyboardControlEntryPrefab;
    public UIScrollBar KeyboardControlScrollBar;

    public UIToggle PathfindingButton;
    public UIToggle AutoattackButton;

    public UIToggle FPSLock30;
    public UIToggle FPSLock60;
    public UIToggle FPSLockUnlimited;
    
    private FMODUISound UISound;

    /// <summary>
    /// The `AtStartup` fields hold the last applied value of each graphics setting, and
    /// OnApplyClicked compares staged choices against them. The exception is
    /// `_resolutionAtStartup`, which OnResolutionChange overwrites with the pending selection.
    /// </summary>
    int _qualityAtStartup;
    bool _fullScreenAtStartup;
    string _resolutionAtStartup = "";
    /// <summary>
    /// Holds the last resolution string that OnApplyClicked accepted. Because it starts empty, the
    /// first Apply after any resolution selection always counts as a change.
    /// </summary>
    string _tempResolution = "";
    int _tempQualityLevel;

    bool _waterReflectionsAtStartup = false;
    bool _ambientOcclusionAtStartup = true;

    /// <summary>
    /// The windowed size used when fullscreen is off. Start seeds it, and it is refreshed on a
    /// switch into fullscreen so that leaving fullscreen can restore it.
    /// </summary>
    Resolution _defaultResolution;
    /// <summary>
    /// Holds the staged FPS cap, where -1 means uncapped. Start overwrites this initial value, and
    /// Apply writes it out on every click.
    /// </summary>
    int _fpsLockAtStartup = 60;

    /// <summary>
    /// Maps popup labels to quality level indices 0 to 5. Start uses it in reverse to find the
    /// label for a saved level.
    /// </summary>
    Dictionary<string, int> _qualityKeys = new Dictionary<string, int>
    {
        { "Very Low", 0 },
        { "Low", 1 },
        { "Medium", 2 },
        { "High", 3 },
        { "Very High", 4 },
        { "Ultra", 5 }
    };

    /// <summary>
    /// Both lookup arrays are indexed by quality level. Picking level 4 turns ambient occlusion on
    /// and water reflections off, level 5 turns both on, and levels 0 to 3 turn both off.
    /// </summary>
    bool[] waterReflectionsLookup = new bool[] {
        false, false, false, false, false, true };
    bool[] ambientOcclusionLooup = new bool[]{
        false, false, false, false, true, true };

    /// <summary>
    /// Maps FPS cap values to their toggles, with -1 meaning uncapped. Awake builds it so that it
    /// exists before Start and before any toggle callback reads it.
    /// </summary>
    Dictionary<int, UIToggle> FPSLockToggles;

    /// <summary>
    /// Parallel arrays in which index i pairs a font size with its popup label, for example 19 with
    /// "Large". The overhead chat popup and the chat window popup both use them.
    /// </summary>
    int[] OverheadChatSizes = new int[] { 13, 16, 19 };
    string[] OverheadChatNames = new string[] { "Small", "Medium", "Large" };

    /// <summary>
    /// Index of the first keyboard entry shown. Update recomputes it from the scroll bar, and
    /// UpdateControlList shows at most KeyboardControlListSize entries starting here.
    /// </summary>
    int KeyboardControlsOffset = 0;
    int KeyboardControlListSize = 12;
    KeyboardControlEntryWidget[] KeyboardControlEntries;
    
    /// <summary>
    /// Stages the quality level picked in the popup, enabling Apply only when it differs from the
    /// applied level. It also sets both effect toggles to that level's lookup defaults, so a chosen
    /// level carries its default effects into the next Apply.
    /// </summary>
    public void OnQualityChange()
    {
        OnButtonClick();

        // Labels not found in _qualityKeys are ignored, which also keeps the lookup indices within
        // 0 to 5.
        String key = UIPopupList.current.value;
        if( _qualityKeys.ContainsKey(key) )
        {
            int qualityLevel = _qualityKeys[key];
            _tempQualityLevel = qualityLevel;
            if( qualityLevel != _qualityAtStartup )
            {
                ApplyButton.isEnabled = true;
            }

            bool waterReflections = waterReflectionsLookup[_tempQualityLevel];
            WaterReflectionsWidget.value = waterReflections;

            bool ambientOcclusion = ambientOcclusionLooup[_tempQualityLevel];
            AmbientOcclusionWidget.value = ambientOcclusion;
        }
    }

    /// <summary>
    /// Records the chosen string as the pending resolution in _resolutionAtStartup, which
    /// OnApplyClicked compares against _tempResolution, the last applied string.
    /// </summary>
    public void OnResolutionChange()
    {
        OnButtonClick();

        string newResolution = UIPopupList.current.value;

        _resolutionAtStartup = newResolution;
        if( newResolution != _tempResolution )
        {
            ApplyButton.isEnabled = true;
        }
    }

    /// <summary>
    /// Stages the cap of whichever toggle fired, found by matching UIToggle.current against
    /// FPSLockToggles. Nothing changes until Apply sets Application.targetFrameRate.
    /// </summary>
    public void OnFPSLockChanged()
    {
        ApplyButton.isEnabled = true;

        UIToggle toggle = UIToggle.current;
        foreach( KeyValuePair<int, UIToggle> FPSLock in FPSLockToggles )
        {
            if( toggle == FPSLock.Value )
            {
                _fpsLockAtStartup = FPSLock.Key;
                return;
            }
        }
    }

    public void OnFullscreenToggle()
    {
        ApplyButton.isEnabled = true;
    }

    public void OnSettingsToggle()
    {
        ApplyButton.isEnabled = true;
    }
    
    public void OnMusicChange()
    {
        // Music volume is applied to its FMOD VCA immediately and saved under "musicVolume2", the
        // same key Start reads back.
        FMODUnity.RuntimeManager.GetVCA("vca:/MUSIC").setVolume(MusicWidget.value);
        PlayerPrefs.SetFloat("musicVolume2", MusicWidget.value);
    }

    /// <summary>
    /// Resets every binding to its default and refreshes each row's label so that the list matches
    /// the new mappings.
    /// </summary>
    private void OnResetKeyMappingsClicked(GameObject EventSender)
    {
        foreach( KeyboardControlEntryWidget keyboardControlEntry in KeyboardControlEntries )
        {
            keyboardControlEntry.InputMapping.Reset();
            keyboardControlEntry.ControlMapping.text = keyboardControlEntry.InputMapping.DisplayName;
        }
    }

    /// <summary>
    /// Parses a string such as "1920x1080" into a resolution listed in Screen.resolutions. A string
    /// that does not split into exactly two parts, or that matches no listed size, yields
    /// Screen.currentResolution instead.
    /// </summary>
    private Resolution StringToResolution( string resolutionString )
    {
        string[] values = resolutionString.Split('x');
        if( values.Length != 2 )
        {
            return Screen.currentResolution;
        }

        int width = Convert.ToInt32( values[0] );
        int height = Convert.ToInt32( values[1] );

        // FirstOrDefault returns the first listed entry with that width and height, so among
        // several refresh rates the earliest one is picked.
        Resolution resolution = Screen.resolutions.FirstOrDefault( r => r.width == width && r.height == height );
        if( resolution.Equals( default(Resolution) ) )
        {
            return Screen.currentResolution;
        }
        
        return resolution;
    }

    /// <summary>
    /// Produces the "WIDTHxHEIGHT" form that StringToResolution parses, and the form used as popup
    /// items and in the "fsResolution" pref.
    /// </summary>
    private string ResolutionToString( Resolution resolution )
    {
        return resolution.width + "x" + resolution.height;
    }

    private void Awake()
    {
        FPSLockToggles = new Dictionary<int, UIToggle>
        {
            { 30, FPSLock30 },
            { 60, FPSLock60 },
            { -1, FPSLockUnlimited },
        };
    }

    private void Start()
    {
        Instance = this;
        // UISound must be set before the OnTabClicked call below, because that call plays a click
        // through it.
        UISound = this.gameObject.GetComponent<FMODUISound>();

        OnTabClicked(OptionsButton.gameObject);
        
        //Grab volumes and set settings to currently loaded options.
        float masterVolume, masterVolume2;
        // Each volume starts from the VCA's current level and is replaced by the saved pref when
        // one exists. getVolume's second output is read but not used.
        FMODUnity.RuntimeManager.GetVCA("vca:/MASTER").getVolume(out masterVolume, out masterVolume2);
        if (PlayerPrefs.HasKey("masterVolume"))
        {
            masterVolume = PlayerPrefs.GetFloat("masterVolume");
        }
        MasterWidget.value = masterVolume;

        float soundVolume, soundVolume2;
        FMODUnity.RuntimeManager.GetVCA("vca:/SFX").getVolume(out soundVolume, out soundVolume2);
        if (PlayerPrefs.HasKey("soundVolume"))
        {
            soundVolume = PlayerPrefs.GetFloat("soundVolume");
        }
        SoundWidget.value = soundVolume;

        float musicVolume, musicVolume2;
        FMODUnity.RuntimeManager.GetVCA("vca:/MUSIC").getVolume(out musicVolume, out musicVolume2);
        if (PlayerPrefs.HasKey("musicVolume2"))
        {
            musicVolume = PlayerPrefs.GetFloat("musicVolume2");
        }
        MusicWidget.value = musicVolume;

        float ambienceVolume, ambienceVolume2;
        FMODUnity.RuntimeManager.GetVCA("vca:/AMBIENCE").getVolume(out ambienceVolume, out ambienceVolume2);
        if (PlayerPrefs.HasKey("ambienceVolume"))
        {
            ambienceVolume = PlayerPrefs.GetFloat("ambienceVolume");
        }
        AmbienceWidget.value = ambienceVolume;
        
        float uiScale = 0f;
        if (PlayerPrefs.HasKey("uiScale"))
        {
            uiScale = PlayerPrefs.GetFloat("uiScale");
        }
        ScaleWidget.value = uiScale;
        
        // A saved "qualityLevel2" overrides the engine's current level. The staged level starts
        // equal to it, so Apply sees no change until the popup is used.
        _qualityAtStartup = QualitySettings.GetQualityLevel();
        if( PlayerPrefs.HasKey("qualityLevel2") )
        {
            _qualityAtStartup = PlayerPrefs.GetInt("qualityLevel2");
        }
        _tempQualityLevel = _qualityAtStartup;

        // FirstOrDefault on the dictionary yields a pair with a null key when no label maps to the
        // level, so the popup is left as it was in that case.
        string qualityOption = _qualityKeys.FirstOrDefault(kvp => kvp.Value == _qualityAtStartup).Key;
        if( qualityOption != null && qualityOption != "" )
        {
            QualityWidget.value = qualityOption;
        }

        string defaultResolutionString = ResolutionToString( Screen.currentResolution );
        if( PlayerPrefs.HasKey("fsResolution") )
        {
            defaultResolutionString = PlayerPrefs.GetString("fsResolution");
        }

        ResolutionWidget.Clear();
        // Only the last eight entries of Screen.resolutions are offered. With 20 entries the
        // offset is 12 and entries 12 to 19 are listed, while with 5 entries the offset is 0 and
        // all five are listed.
        int offset = Math.Max( 0, Screen.resolutions.Length - 8 );
        foreach( Resolution resolution in Screen.resolutions.Skip(offset) )
        {
            string resolutionString = ResolutionToString( resolution );
            ResolutionWidget.AddItem( ResolutionToString(resolution) );
        }
        // A saved or current resolution that is not among the offered items falls back to the
        // first item, so the popup always holds a valid value.
        if( ResolutionWidget.items.Contains( defaultResolutionString ) )
        {
            ResolutionWidget.value = defaultResolutionString;
        }
        else
        {
            ResolutionWidget.value = ResolutionWidget.items.First();
        }

        bool fullscreen = Screen.fullScreen;
        _fullScreenAtStartup = fullscreen;
        FullscreenWidget.value = fullscreen;
        
        //Set current resolution.
        if( !fullscreen )
        {
            _defaultResolution.width = Screen.width;
            _defaultResolution.height = Screen.height;
        }
        else
        {
            // When the game starts in fullscreen there is no known windowed size, so 1024x768 is
            // used for a later switch to windowed mode.
            _defaultResolution.width = 1024;
            _defaultResolution.height = 768;
        }

        if( PlayerPrefs.HasKey( "ambientOcclusion" ) )
        {
            // Only a stored 1 means enabled; any other stored value reads as disabled.
            _ambientOcclusionAtStartup = ( PlayerPrefs.GetInt( "ambientOcclusion" ) != 1 ) ? false : true;
        }
        AmbientOcclusionWidget.value = _ambientOcclusionAtStartup;
        
        if( PlayerPrefs.HasKey( "waterReflections" ) )
        {
            _waterReflectionsAtStartup = ( PlayerPrefs.GetInt( "waterReflections" ) != 1 ) ? false : true;
        }
        
        // Without a saved size the default is 16, the "Medium" entry. A saved size is turned into
        // its label through its index in OverheadChatSizes.
        int overheadChatSize = OverheadChatSizes[1];
        if( PlayerPrefs.HasKey( "overheadChatSize" ) )
        {
            overheadChatSize = PlayerPrefs.GetInt( "overheadChatSize" );
        }
        OverheadChatSizeWidget.value = OverheadChatNames[ Array.IndexOf(OverheadChatSizes, overheadChatSize) ];

        
        int windowFontSize = OverheadChatSizes[1];
        if( PlayerPrefs.HasKey( "chatWindowFontSize" ) )
        {
            windowFontSize = PlayerPrefs.GetInt( "chatWindowFontSize" );
        }
        ChatWindowSizeWidget.value = OverheadChatNames[ Array.IndexOf(OverheadChatSizes, windowFontSize) ];

        WaterReflectionsWidget.value = _waterReflectionsAtStartup;

        // Apply is disabled only after all widgets are filled in, so widget values set during
        // Start do not leave it enabled.
        ApplyButton.isEnabled = false;

        bool showTargetQuickKeys = OverheadPanel.ShowTargetQuickKeys;
        if( PlayerPrefs.HasKey("showTargetQuickKeys") )
        {
            showTargetQuickKeys = ( PlayerPrefs.GetInt( "showTargetQuickKeys" ) == 1 ) ? true : false;
        }
        TargetQuickKeys.value = showTargetQuickKeys;

        // Any saved scheme other than "WASD" checks the Default button. Only an exact "Default" or
        // "WASD" string activates its controls root, though.
        string controlScheme = "Default";
        if( PlayerPrefs.HasKey("mouseControlScheme") )
        {
            controlScheme = PlayerPrefs.GetString("mouseControlScheme");
        }
        if( controlScheme == "WASD" )
        {
            WASDButton.value = true;
            DefaultButton.value = false;
        }
        else
        {
            DefaultButton.value = true;
            WASDButton.value = false;
        }
        WASDControlsRoot.SetActive(controlScheme == "WASD" );
        DefaultControlsRoot.SetActive( controlScheme == "Default" );

        // The autoattack toggle is shown only when pathfinding was saved as enabled, and it is
        // checked only if autoattack was also saved as enabled.
        if( PlayerPrefs.HasKey( "pathfindingEnabled" ) && PlayerPrefs.GetInt("pathfindingEnabled") > 0 )
        {
            PathfindingButton.value = true;
            if( PlayerPrefs.HasKey( "autoattackEnabled" ) && PlayerPrefs.GetInt("autoattackEnabled") > 0 )
            {
                AutoattackButton.value = true;
            }
        }
        else
        {
            AutoattackButton.gameObject.SetActive(false);
        }

        if( AutotargetToggle.IsAutotargetOn )
        {
            AutotargetButton.value = true;
        }

        if( PlayerPrefs.HasKey("autozoomEnabled") )
        {
            AutozoomEnabled.value = ( PlayerPrefs.GetInt( "autozoomEnabled" ) == 0 ) ? false : true;
        }
        
        // Builds one list row per key mapping, in InputController order, and keeps them in
        // KeyboardControlEntries for paging, reset and relabeling.
        KeyboardControlEntries = new KeyboardControlEntryWidget[ InputController.Instance.AllKeyMappings.Length ];
        int i = 0;
        foreach( InputController.KeyMapping keyboardMapping in InputController.Instance.AllKeyMappings )
        {
            KeyboardControlEntryWidget entry = CameraLookup.AddChild( KeyboardControlListRoot, KeyboardControlEntryPrefab).GetComponent<KeyboardControlEntryWidget>();
            // Hotbar mappings are labelled by a 1-based slot number, so SlotIndex 0 shows as "Use
            // Hotbar Slot 1". Other mappings show their owner's caption.
            if( keyboardMapping.Owner is HotbarSlot ) 
            {
                HotbarSlot hotkeyLink = (HotbarSlot)keyboardMapping.Owner;
                entry.ControlName.text = "Use Hotbar Slot " + (hotkeyLink.SlotIndex + 1);
            }
            else
            {
                entry.ControlName.text = keyboardMapping.Owner.Caption;
            }
            entry.ControlMapping.text = keyboardMapping.DisplayName;
            entry.InputMapping = keyboardMapping;
            KeyboardControlEntries[i] = entry;
            i++;
        }

        // The FPS cap defaults to -1 (uncapped) unless "FPSLock" is saved. Exactly one toggle is
        // checked only if the value matches a key in FPSLockToggles.
        _fpsLockAtStartup = -1;

        if( PlayerPrefs.HasKey("FPSLock") )
        {
            _fpsLockAtStartup = PlayerPrefs.GetInt("FPSLock");
        }
        foreach( KeyValuePair<int, UIToggle> FPSLock in FPSLockToggles )
        {
            FPSLock.Value.value = ( _fpsLockAtStartup == FPSLock.Key );
        }

        // Lays out the first page of keyboard entries. KeyboardControlsOffset is still 0 here.
        UpdateControlList();
    }

    /// <summary>
    /// Applies only the staged graphics settings that differ from their last applied values and
    /// saves each one. The FPS cap is always saved and applied, and Apply is then disabled.
    /// </summary>
    private void OnApplyClicked(GameObject eventSender)
    {
        OnButtonClick();

        if( _tempQualityLevel != _qualityAtStartup )
        {
            QualitySettings.SetQualityLevel(_tempQualityLevel);

            PlayerPrefs.SetInt("qualityLevel2", _tempQualityLevel);

            _qualityAtStartup = _tempQualityLevel;
        }

        // A resolution change and a fullscreen change both set updateResolution, so the screen is
        // reconfigured at most once per click.
        bool updateResolution = false;
        if( _tempResolution != _resolutionAtStartup )
        {
            PlayerPrefs.SetString("fsResolution", _resolutionAtStartup);
            
            _tempResolution = _resolutionAtStartup;
            updateResolution = true;
        }

        bool fullscreen = FullscreenWidget.value;
        // _fullScreenAtStartup is set in Start from Screen.fullScreen, so only a real toggle of
        // fullscreen counts as changed.
        if( fullscreen != _fullScreenAtStartup )
        {
            PlayerPrefs.SetInt("isFullscreen", Convert.ToInt32(fullscreen));

            _fullScreenAtStartup = fullscreen;
            updateResolution = true;

            //Save off current resolution if we're not fullscreen now.
            if( fullscreen )
            {
                // The window size is read before Screen.SetResolution runs below, so it is still
                // the windowed size being left.
                _defaultResolution.width = Screen.width;
                _defaultResolution.height = Screen.height;
            }
        }

        // Fullscreen uses the applied popup resolution, while windowed mode uses
        // _defaultResolution. For example, a 1280x720 window switched to fullscreen with
        // "1920x1080" selected calls SetResolution(1920, 1080, true). Switching back later calls
        // SetResolution(1280, 720, false).
        if( updateResolution )
        {
            //Set resolution, but only if it has changed.
            Resolution targetResolution = _defaultResolution;
            if( _fullScreenAtStartup )
            {
                targetResolution = StringToResolution( _tempResolution );
            }
            
            Screen.SetResolution( targetResolution.width, targetResolution.height, _fullScreenAtStartup );
        }
        
        bool ambientOcclusion = AmbientOcclusionWidget.value;
        if( ambientOcclusion != _ambientOcclusionAtStartup )
        {
            _ambientOcclusionAtStartup = ambientOcclusion;

            PlayerPrefs.SetInt( "ambientOcclusion", Convert.ToInt32( ambientOcclusion ) );

            //Used to turn the effect on/off at runtime.
            PostProcessingBehaviour postBehavior = GameObjectSingleton<ApplicationController>.Instance.GameCamera.GetComponent<PostProcessingBehaviour>();
            // The camera may lack the component, in which case only the pref is saved.
            if( postBehavior )
            {
                postBehavior.profile.ambientOcclusion.enabled = ambientOcclusion;
            }
        }

        bool waterReflections = WaterReflectionsWidget.value;
        if( waterReflections != _waterReflectionsAtStartup )
        {
            _waterReflectionsAtStartup = waterReflections;

            PlayerPrefs.SetInt( "waterReflections", Convert.ToInt32( waterReflections ) );

            AQUAS_Reflection.SetRelectionsEnabled( waterReflections );
        }

        // Application.targetFrameRate of -1 leaves the frame rate to the platform default, which
        // is how the uncapped choice is applied.
        PlayerPrefs.SetInt( "FPSLock", _fpsLockAtStartup );
        
        Application.targetFrameRate = _fpsLockAtStartup;

        ApplyButton.isEnabled = false;
    }

    /// <summary>
    /// Hides all five tab panels and unchecks their buttons, then shows the one whose name matches
    /// the sender's GameObject name. A name matching no case leaves every tab hidden.
    /// </summary>
    public void OnTabClicked(GameObject eventSender)
    {
        AudioParent.gameObject.SetActive(false);
        GraphicsParent.gameObject.SetActive(false);
        OptionsParent.gameObject.SetActive(false);
        MouseControlParent.gameObject.SetActive(false);
        KeyboardControlParent.gameObject.SetActive(false);

        AudioButton.value = false;
        GraphicsButton.value = false;
        OptionsButton.value = false;
        MouseControlButton.value = false;
        KeyboardControlButton.value = false;

        OnButtonClick();

        switch( eventSender.name )
        {
            case "Audio":
                AudioParent.gameObject.SetActive(true);
                AudioButton.value = true;
                break;

            case "Graphics":
                GraphicsParent.gameObject.SetActive(true);
                GraphicsButton.value = true;
                break;

            case "Options":
                OptionsParent.gameObject.SetActive(true);
                OptionsButton.value = true;
                break;

            case "Mouse":
                MouseControlParent.gameObject.SetActive(true);
                MouseControlButton.value = true;
                break;

            case "Keyboard":
                KeyboardControlParent.gameObject.SetActive(true);
                KeyboardControlButton.value = true;
                break;
        }
    }
    
    /// <summary>
    /// Sets every VCA in "Master Bank" to the sound slider's value, except the master, music and
    /// ambience VCAs, which have their own sliders. The value is also saved under "soundVolume".
    /// </summary>
    public void OnSoundChange()
    {
        FMOD.Studio.Bank bank;
        FMODUnity.RuntimeManager.StudioSystem.getBank("bank:/Master Bank", out bank);
        FMOD.Studio.VCA[] vcas;
        bank.getVCAList(out vcas);
        int vcaCount;
        bank.getVCACount(out vcaCount);
        string vcaPath;

        for (int i = 0; i < vcaCount; ++i)
        {
            vcas[i].getPath(out vcaPath);
            if (vcaPath != "vca:/MASTER" && vcaPath != "vca:/MUSIC" && vcaPath != "vca:/AMBIENCE")
            {
                vcas[i].setVolume(SoundWidget.value);
            }
        }
        PlayerPrefs.SetFloat("soundVolume", SoundWidget.value);
    }

    public void OnAmbienceChange()
    {
        FMODUnity.RuntimeManager.GetVCA("vca:/AMBIENCE").setVolume(AmbienceWidget.value);
        PlayerPrefs.SetFloat("ambienceVolume", AmbienceWidget.value);
    }

    public void OnScaleChange()
    {
        // The scale is applied through the game UI immediately and saved under "uiScale", which
        // Start reads back. Start falls back to 0 when no value is saved.
        GameObjectSingleton<ApplicationController>.Instance.GameUI.SetUIScale( ScaleWidget.value);
        PlayerPrefs.SetFloat("uiScale", ScaleWidget.value);
    }

    public void OnMasterChange()
    {
        FMODUnity.RuntimeManager.GetVCA("vca:/MASTER").setVolume(MasterWidget.value);
        PlayerPrefs.SetFloat("masterVolume", MasterWidget.value);
    }
	
	/// <summary>
	/// Maps the chosen label to a font size by index in the parallel arrays, then applies and saves
	/// it only when it differs from the current static value.
	/// </summary>
	public void OnOverheadChatSizeChange()
    {
        OnButtonClick();
        String key = UIPopupList.current.value;
        int index = Array.IndexOf( OverheadChatNames, key );

        int _tempOverheadChatSize = OverheadChatSizes[ index ];
        if( _tempOverheadChatSize != OverheadPanel.OverheadChatSize )
        {
            OverheadPanel.OverheadChatSize = _tempOverheadChatSize;

            PlayerPrefs.SetInt( "overheadChatSize", _tempOverheadChatSize );
        }
    }
	
    /// <summary>
    /// Works the same way as the overhead size handler, but for the chat window font size, saved
    /// under "chatWindowFontSize".
    /// </summary>
    public void OnChatWindowSizeChange()
    {
        OnButtonClick();
        String key = UIPopupList.current.value;
        int index = Array.IndexOf( OverheadChatNames, key );

        int _tempWindowFontSize = OverheadChatSizes[ index ];
        if( _tempWindowFontSize != ChatWindow.ChatFontSize )
        {
            ChatWindow.ChatFontSize = _tempWindowFontSize;

            PlayerPrefs.SetInt( "chatWindowFontSize", _tempWindowFontSize );
        }
    }

    /// <summary>
    /// Both sound helpers depend on UISound, which Start assigns from a component on this
    /// GameObject.
    /// </summary>
    public void OnButtonClick()
    {
        UISound.OnMouseClick();
    }

    public void OnButtonHover()
    {
        UISound.OnMouseHover();
    }

    private void OnExitClicked(GameObject eventSender)
    {
        GameObjectSingleton<ApplicationController>.Instance.ExitGame(true, false);
    }
    private void OnLogoutClicked(GameObject eventSender)
    {
        GameObjectSingleton<ApplicationController>.Instance.ExitGame(false, true);
    }
	private void OnCloseClicked(GameObject eventSender)
    {
        GameObjectSingleton<ApplicationController>.Instance.PlayOnCloseWindow(null);
        // Deactivating the panel stops Update, so the keyboard list stops tracking the scroll bar
        // until the panel is shown again.
        this.gameObject.SetActive(false);
    }
    private void OnStuckClicked(GameObject eventSender)
    {
        // Sends the named script command with uint.MinValue, which is 0, as the second argument.
        GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand( "stuck", uint.MinValue );
    }
    private void OnResetWindowPositionsClicked(GameObject eventSender)
    {
        GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand( "resetwindowpos", uint.MinValue );
    }

    /// <summary>
    /// Turns the scroll bar's 0 to 1 value into a first visible entry. With 30 entries and a page
    /// of 12, the largest offset is 18, and a value of 0.5 gives floor(9) = 9, so entries 9 to 20
    /// are shown. The list is rebuilt only when that offset changes.
    /// </summary>
    private void Update()
    {
        int newOffset = Math.Max( 0, KeyboardControlEntries.Length - KeyboardControlListSize );
        int computedOffset = (int)System.Math.Floor( KeyboardControlScrollBar.value * newOffset );
        if( computedOffset != KeyboardControlsOffset )
        {
            KeyboardControlsOffset = computedOffset;
            UpdateControlList();
        }
    }

    /// <summary>
    /// Hides the entries before the offset, places up to KeyboardControlListSize entries from the
    /// offset downward at y = 0, -24, -48 and so on, and hides the rest. The Length check stops the
    /// middle loop at the end of a short list.
    /// </summary>
    private void UpdateControlList()
    {
        for( int i = 0; i < KeyboardControlsOffset; i++ )
        {
            KeyboardControlEntries[i].gameObject.SetActive(false);
        }

        float offset = 0f;
        float spacing = 24f;
        for( int i = KeyboardControlsOffset; i < KeyboardControlsOffset + KeyboardControlListSize; i++ )
        {
            if( KeyboardControlEntries.Length > i)
            {
                GameObject entry = KeyboardControlEntries[i].gameObject;
                entry.SetActive(true);
                entry.transform.localPosition = new Vector3( 0f, offset, 0f );
                offset -= spacing;
            }
        }

        for( int i = KeyboardControlsOffset + KeyboardControlListSize; i < KeyboardControlEntries.Length; i++ )
        {
            KeyboardControlEntries[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs only when the WASD toggle is checked and the scheme is not already WASD. It switches
    /// the scheme, saves it and swaps the visible control roots.
    /// </summary>
    public void OnWASDSchemePressed()
    {
        if( WASDButton.value && InputController.Instance.CurControlScheme != InputController.ControlScheme.WASD )
        {
            InputController.Instance.CurControlScheme = InputController.ControlScheme.WASD;

            PlayerPrefs.SetString("mouseControlScheme", "WASD");

            WASDControlsRoot.SetActive(true);
            DefaultControlsRoot.SetActive(false);

            //Fix up control scheme.
            InputController.KeyMapping mapping = InputController.Instance.GetKeyMappingById("Forward");
            // Forward, Back, Left and Right get W, S, A and D only if they exist and have no
            // active key, so bindings the player already chose are kept. All row labels are then
            // refreshed to show any new keys.
            if( mapping != null && mapping.ActiveKey == KeyCode.None )
            {
                mapping.Remap( KeyCode.W, KeyCode.None );
            }
            mapping = InputController.Instance.GetKeyMappingById("Back");
            if( mapping != null && mapping.ActiveKey == KeyCode.None )
            {
                mapping.Remap( KeyCode.S, KeyCode.None );
            }
            mapping = InputController.Instance.GetKeyMappingById("Left");
            if( mapping != null && mapping.ActiveKey == KeyCode.None )
            {
                mapping.Remap( KeyCode.A, KeyCode.None );
            }

            mapping = InputController.Instance.GetKeyMappingById("Right");
            if( mapping != null && mapping.ActiveKey == KeyCode.None )
            {
                mapping.Remap( KeyCode.D, KeyCode.None );
            }

            foreach( KeyboardControlEntryWidget keyboardControlEntry in KeyboardControlEntries )
            {
                keyboardControlEntry.ControlMapping.text = keyboardControlEntry.InputMapping.DisplayName;
            }
        }
    }

    /// <summary>
    /// Switches back to the default scheme without touching key mappings, so keys assigned by the
    /// WASD switch stay bound.
    /// </summary>
    public void OnDefaultSchemePressed()
    {
        if( DefaultButton.value && InputController.Instance.CurControlScheme != InputController.ControlScheme.Default )
        {
            InputController.Instance.CurControlScheme = InputController.ControlScheme.Default;

            PlayerPrefs.SetString("mouseControlScheme", "Default");
        
            WASDControlsRoot.SetActive(false);
            DefaultControlsRoot.SetActive(true);
        }
    }
    
    /// <summary>
    /// Autoattack is offered only while pathfinding is on. Turning pathfinding off also clears
    /// autoattack in the widget, the InputController and its pref, so it starts unchecked when
    /// shown again.
    /// </summary>
    public void OnPathfindingPressed()
    {
        if( PathfindingButton.value )
        {
            AutoattackButton.gameObject.SetActive(true);

            // On re-enable, the autoattack toggle is checked again only if its pref says it is
            // enabled.
            if( PlayerPrefs.HasKey("autoattackEnabled") && PlayerPrefs.GetInt("autoattackEnabled") > 0 )
            {
                AutoattackButton.value = true;
            }
        }
        else
        {
            if( AutoattackButton.value )
            {
                AutoattackButton.value = false;

                InputController.Instance.AutoattackEnabled = false;
                PlayerPrefs.SetInt( "autoattackEnabled", 0 );
            }

            AutoattackButton.gameObject.SetActive(false);
        }

        PlayerPrefs.SetInt( "pathfindingEnabled", PathfindingButton.value ? 1 : 0 );

        InputController.Instance.PathfindingEnabled = PathfindingButton.value;
    }

    public void OnAutoattackPressed()
    {
        PlayerPrefs.SetInt( "autoattackEnabled", AutoattackButton.value ? 1 : 0 );

        InputController.Instance.AutoattackEnabled = AutoattackButton.value;
    }

    public void OnAutozoomEnabledClicked()
    {
        InputController.Instance.AutozoomEnabled = AutozoomEnabled.value;

        PlayerPrefs.SetInt( "autozoomEnabled", AutozoomEnabled.value ? 1 : 0 );
    }

    public void OnAutotargetPressed()
    {
        // A new AutotargetToggle is created on each press and SetActive is called on it. Start
        // reads the static IsAutotargetOn to check the box.
        new AutotargetToggle().SetActive(AutotargetButton.value);
    }

    public void OnShowTargetQuickKeysClicked()
    {
        OverheadPanel.ShowTargetQuickKeys = TargetQuickKeys.value;

        PlayerPrefs.SetInt( "showTargetQuickKeys", OverheadPanel.ShowTargetQuickKeys ? 1 : 0 );
    }
    
    /// <summary>
    /// Picks tooltip text by the sender's GameObject name. Unmatched names show nothing new, and
    /// the Autotarget text comes from a fresh AutotargetToggle's Label.
    /// </summary>
    public void OnTooltipMouseOver(GameObject eventSender)
    {
        if( eventSender.name == "Pathfinding" )
        {
            Tooltip.ShowText( "[0099FF]Enable Click to Move[-]\nFor those who prefer to point and click to move their character.\n\nNOTE: When using this option, you should use the \"Target Highlighted Player/NPC\" action (Default: SPACE) to target Players/NPCs without running to them", "", null );
        }
        else if( eventSender.name == "Autoattack" )
        {
            Tooltip.ShowText( "[0099FF]Enter Combat on Click[-]\nAutomatically enter combat when clicking on a hostile Player/NPC.\n\n(Used to make the game play more like action RPG's like Diablo)", "", null );
        }
        else if( eventSender.name == "Autotarget" )
        {
            Tooltip.ShowText( new AutotargetToggle().Label, "", null ); 
        }
    }

    /// <summary>
    /// Passing empty strings clears the tooltip shown by OnTooltipMouseOver.
    /// </summary>
    public void OnTooltipMouseOut()
    {
        Tooltip.ShowText("", "", null);
    }
}
