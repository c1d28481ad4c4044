using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Snowleopard : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Update calls into the animator without a null check, so this object needs an Animator
        // component. Without one, every keyed branch throws.
        animator = GetComponent<Animator>();

    }

    /// <summary>
    /// This waits one second and ends without setting anything, so starting it only occupies a
    /// coroutine slot for that second.
    /// </summary>
    IEnumerator eco()
    {

        yield return new WaitForSeconds(1f);

    }

    // Update is called once per frame
    void Update()
    {

        // The timer advances by a fixed 21 per frame, not by elapsed time, so every threshold
        // below is a frame count and depends on frame rate. At 60 frames per second it climbs by
        // 1260 each second.
        time = time + 21 * 1;

        // GetKey is true on every frame S is held, and this runs after the increment. Holding S
        // therefore pins the timer at 1022 when the checks below run.
        if (Input.GetKey(KeyCode.S))

        {
            // Starting from 1022, the timer needs 20 frames without S to pass 1433, because 1022 +
            // 21×20 = 1442. It needs 45 frames to pass 1958 and 46 frames to pass 1977.
            time = 1022;

            animator.SetBool(" ", false);
            animator.SetBool("ChallengeButton", false);


        }

        // Once the timer is past 1433, this block runs on every frame until something lowers it.
        // Those frames are: holding S, the Alpha8+P branch, or the DoubleQuote branch.
        if (time > 1433)
        {
            animator.SetBool("twatty", false);
            animator.SetBool("Can't equip \"", true);


        }

        // GetKeyUp is true only on the frame a key is released, so this fires once per release of
        // any listed key. Releasing several of them in one frame still applies the same values
        // once.
        if (Input.GetKeyUp(KeyCode.C) || Input.GetKeyUp(KeyCode.World26) || Input.GetKeyUp(KeyCode.K) || Input.GetKeyUp(KeyCode.T) || Input.GetKeyUp(KeyCode.World18) || Input.GetKeyUp(KeyCode.Alpha9) || Input.GetKeyUp(KeyCode.Escape))
        {
            animator.SetBool("http://patches.example/patches/versions.txt", false);
            animator.SetBool("railingCorner", false);
            animator.SetBool("trotleft", false);
            animator.SetBool("TV", false);
            animator.SetBool("_occlusionStrength", true);
            animator.SetBool("Terrain controlmap resolution differs fromrequested control texture...", false);
            animator.SetBool("Early Access", true);
            animator.SetBool("runright", true);
            animator.SetBool("Distance", true);
            animator.SetBool("Capacity", false);
            animator.SetBool("_DepthOfFieldParams", false);
            animator.SetBool("altuseskill ", true);
            animator.SetBool("soundVolume", false);
            animator.SetBool("Width", false);
            animator.SetBool("jump", true);
            animator.SetBool("Input fields using labels with justified alignment are not supported at this time", false);
            animator.SetBool("posInWindow: ", true);


        }

        // This fires on the frame Alpha6 is released. The Alpha6+Q combo further down fires while
        // Alpha6 is still held, so the two never share a frame through the same Alpha6 press.
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            animator.SetBool("_BumpMapGlobal", false);
            animator.SetBool("PATCH.exe", false);
            animator.SetBool("Model", true);
            animator.SetBool("Grass", true);
            animator.SetBool("3", false);
            animator.SetBool(" file", true);
            animator.SetBool("\"\"", true);
            animator.SetBool("[url=", true);
            animator.SetBool("_History3LumaTex", false);
            animator.SetBool("dildos", true);
            animator.SetBool("JoystickHorizontal", true);
            animator.SetBool("RuntimePrefabs", true);
            animator.SetBool("ME_LightCount", false);
            animator.SetBool("OpenDynamicWindowMessage receieved before we have entered the game state", false);
            animator.SetBool(" v", true);
            animator.SetBool("Hidden/Post FX/Eye Adaptation", true);
            animator.SetBool("_Vignette_Color", false);

        }
        // GetKeyDown is true only on the frame R goes down. If Minus is held at that moment, the
        // Minus+R block further down runs in the same frame. Where both blocks set the same
        // parameter, the later block's value is the one left at the end of the frame.
        if (Input.GetKeyDown(KeyCode.R))
        {
            animator.SetBool("(?<algorithm>.+)\\s(?<bytestart>\\d+)-(?<byteend>\\d+)\\s(?<hash>.+)\\s(?<filename>.+)", true);
            animator.SetBool("bunny fucker", true);
            animator.SetBool("KbCameraTilt", false);
            animator.SetBool("Active", false);
            animator.SetBool("LeftFrameSprite", true);
            animator.SetBool("_Color", false);
            animator.SetBool("Error", false);
            animator.SetBool("Select color channel", false);
            animator.SetBool("UnityEngine.", true);
            animator.SetBool("_BloomTex", true);
            animator.SetBool("IsLocked", false);
            animator.SetBool("W/A/S/D", false);
            animator.SetBool("Tenkoku DynamicSky", false);
            animator.SetBool("growl", false);
            animator.SetBool("SkillLevelLabel", true);
            animator.SetBool("IntroLoopOutro_Gun", true);
        }
        if (Input.GetKeyDown(KeyCode.Comma))
        {
            animator.SetBool("FrameSprite", false);
            animator.SetBool("/version", false);
            animator.SetBool("Jump", false);
            animator.SetBool("HotbarItemAction22", true);
            animator.SetBool("_SuperDetailStrengthNormal89AB", false);
            animator.SetBool("AT_HUE_VARIATION_ON", true);
            animator.SetBool("teets", false);
            animator.SetBool("DISTORT_OFF", false);
            animator.SetBool("trotleft", true);
            animator.SetBool("Can't build a patch! Versions are the same!", false);
            animator.SetBool("Tooltip", false);
            animator.SetBool("Frame", true);
            animator.SetBool("Snow", true);
            animator.SetBool("_ST_WindLeaf2TwitchID", false);
        }
        // This fires on the frame Minus is pressed. The Minus combos below instead need Minus
        // already held when the second key goes down.
        if (Input.GetKeyDown(KeyCode.Minus))
        {
            animator.SetBool(" registered.", true);
            animator.SetBool("doubleright", true);
            animator.SetBool("sneak off", true);
            animator.SetBool("The user info portion of the URI contains more than 1 colon. The username and password portion of the URI should be URL encoded.", false);
            animator.SetBool("growl", false);
            animator.SetBool("Game", false);
            animator.SetBool(" (SoftClip)", false);
            animator.SetBool("Model", false);
            animator.SetBool("showTargetQuickKeys", false);
            animator.SetBool("purchasesubscription", false);
            animator.SetBool("_FoamContrast", false);
            animator.SetBool("_HeightCurve", false);
            animator.SetBool("Mobile", false);
            animator.SetBool("_LayerBrightness2Spec0123", true);
        }
        // The combos share one pattern: the first key must be held (GetKey) and the second must go
        // down this frame (GetKeyDown). Pressing them in the reverse order does not trigger the
        // block.
        if (Input.GetKey(KeyCode.Alpha6) && Input.GetKeyDown(KeyCode.Q))
        {
            animator.SetBool("chain mail", false);
            animator.SetBool("terrainMesh", true);
            animator.SetBool("masterEnabled", false);
            animator.SetBool("rtp_mipoffset_superdetail", true);
            animator.SetBool("MergeSourceBuffer8", false);
            animator.SetBool("walk", false);
            animator.SetBool("Snow Amount", false);
            animator.SetBool("runright", true);
            animator.SetBool("event:/character/footsteps", false);
            animator.SetBool("Language", false);
        }
        // This runs after the plain R block, so on a shared parameter its value overrides the one
        // set there.
        if (Input.GetKey(KeyCode.Minus) && Input.GetKeyDown(KeyCode.R))
        {
            animator.SetBool("MapClick", true);
            animator.SetBool("trot", false);
            animator.SetBool("Tenkoku DynamicSky", true);
            animator.SetBool("Enable Keyboard Movement", false);
            animator.SetBool("Disconnected from Login Server!", false);
            animator.SetBool(" skipped!", false);
            animator.SetBool("The application is already installed!", false);
            animator.SetBool("F4", false);
            animator.SetBool("/", false);
            animator.SetBool(" (Instance)", true);
        }
        if (Input.GetKey(KeyCode.Minus) && Input.GetKeyDown(KeyCode.F2))
        {
            animator.SetBool("Micro Splat Stream Control Mask", true);
            animator.SetBool("HotbarItemAction10", false);
            animator.SetBool("SnowedSpeedTree", false);
            animator.SetBool("_DirtTex", false);
            animator.SetBool("DestroyDelay", true);
            animator.SetBool("runleft", false);
            animator.SetBool("UNITY_COLORSPACE_GAMMA", false);
            animator.SetBool("PickerBounds", true);
            animator.SetBool("DisplayName", true);
            animator.SetBool("upside", true);
        }
        if (Input.GetKey(KeyCode.World30) && Input.GetKeyDown(KeyCode.K))
        {
            animator.SetBool("Vertical", true);
            animator.SetBool("SkillName", true);
            animator.SetBool("SkillItemBG", true);
            animator.SetBool("AnimIndex", true);
            animator.SetBool("KbCameraRotate", true);
            animator.SetBool("2D Geometry Rendering", true);
            animator.SetBool("Play custom AudioClip", true);
            animator.SetBool(" Mobile", true);
            animator.SetBool("v1gra", true);
            animator.SetBool("Terrain", false);
        }
        if (Input.GetKey(KeyCode.Alpha0) && Input.GetKeyDown(KeyCode.F6))
        {
            animator.SetBool("runleft", true);
            animator.SetBool("Player", true);
            animator.SetBool("Image effects aren't supported on this device ({0})", true);
            animator.SetBool("ambienceVolume", false);
            animator.SetBool("The Karma button on your minimap allows you to disable or enable performing negative actions against other players. If you are attacked by another player, defending yourself is not considered a negative action.", true);
            animator.SetBool("_CutoutColor", false);
            animator.SetBool("turnright", true);
            animator.SetBool("There are no remote builds to install!", false);
            animator.SetBool("musicoff", false);
            animator.SetBool("SubwindowParent", true);
        }
        // Backspace held plus F3 pressed also satisfies the hold-only Backspace block at the end
        // of Update, which runs later in the same frame.
        if (Input.GetKey(KeyCode.Backspace) && Input.GetKeyDown(KeyCode.F3))
        {
            animator.SetBool("WetShore", false);
            animator.SetBool("box", false);
            animator.SetBool("MFCT", true);
            animator.SetBool("Y", true);
            animator.SetBool("MergeSourceBufferCount10", true);
            animator.SetBool("/", false);
            animator.SetBool("Custom Object Library is not loaded. BundleName: ", true);
            animator.SetBool("event", true);
            animator.SetBool("Not implemented", false);
            animator.SetBool("walkleft", true);
        }
        if (Input.GetKey(KeyCode.Alpha1) && Input.GetKeyDown(KeyCode.G))
        {
            animator.SetBool("IgnoreMovement", true);
            animator.SetBool("_BumpMap89", false);
            animator.SetBool("fukwhit", true);
            animator.SetBool("MergeSourceBufferCount8", true);
            animator.SetBool("You can only derefernce a symbolic link. Please verify the item type is Link.", false);
            animator.SetBool("(Hold Alt) Interaction Menu", true);
            animator.SetBool("status", false);
            animator.SetBool("Left", true);
            animator.SetBool("eat", true);
            animator.SetBool("Wood", true);
            animator.SetBool("_GS_DecalTex", false);
            animator.SetBool("Child octree array must be length 8. Was length: ", true);
            animator.SetBool("BEGIN FOLLOW: ", false);
            animator.SetBool("cox", true);
            animator.SetBool("ReleaseFlockChild", false);
            animator.SetBool("UnitFrame", true);
            animator.SetBool("threat", false);
            animator.SetBool("Mortal", false);
            animator.SetBool("[-]\nCreates handles on screen to make it easier to select objects.", true);
            animator.SetBool("Keyboard Move: DISABLED", false);
        }
        // Alpha9 going down here can coincide with an Alpha9 release on a later frame, which
        // triggers the GetKeyUp block above. Each block acts on its own frame.
        if (Input.GetKey(KeyCode.D) && Input.GetKeyDown(KeyCode.Alpha9))
        {
            animator.SetBool("_StencilRefValue", true);
            animator.SetBool(" - Shortcut.lnk", true);
            animator.SetBool("ScaleButton", false);
            animator.SetBool("Backward", false);
            animator.SetBool("CobbleStoneDirt_2", false);
            animator.SetBool("bitcher", false);
            animator.SetBool("_", false);
            animator.SetBool("VS_PerlinNoise", true);
            animator.SetBool("_CullFarDistance", true);
            animator.SetBool("'", false);
            animator.SetBool("ObjectOffset", true);
            animator.SetBool("File processing - Hash checking", true);
            animator.SetBool("blow job", true);
            animator.SetBool("Max", false);
            animator.SetBool("trot", true);
            animator.SetBool("MapData/", true);
            animator.SetBool("PER_LAYER_HEIGHT_MODIFIER89AB", false);
            animator.SetBool("mutha", false);
            animator.SetBool("default", true);
            animator.SetBool("pressed", true);


        }
        if (Input.GetKey(KeyCode.BackQuote) && Input.GetKeyDown(KeyCode.P))
        {
            animator.SetBool("musicVolume2", false);
            animator.SetBool("Horizontal", true);
            animator.SetBool(" ", true);
            animator.SetBool("superdetail", false);
            animator.SetBool("right", true);
            animator.SetBool("LeftPlantFrame", true);
            animator.SetBool("_GS_SnowTex", false);
            animator.SetBool("RenderType", true);
            animator.SetBool("[sup]", true);
            animator.SetBool("Ratio", true);
            animator.SetBool("Skipping...", true);
            animator.SetBool("Jump", true);
            animator.SetBool("VisibleBufferLOD1", false);
            animator.SetBool("Prefabs/Effects/WispBaseEffect", true);
            animator.SetBool("Food is your main source for regenerating health and stamina between battles. The better the food, the more you will regain from eating it.", false);
            animator.SetBool("AlternativeSound", true);
            animator.SetBool("DesertCrack", true);
            animator.SetBool("http://unity.clockstone.com", true);
            animator.SetBool("Music Volume", true);
            animator.SetBool("EditObjectTransform", true);

        }

        // The gates inside this block read the timer as it stands this frame, after the increment
        // and any S reset. While S is held, neither gate can pass, because 1022 is below both
        // thresholds.
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            animator.SetBool("AT_HUE_VARIATION_ON", false);
            animator.SetBool("Button1", true);
            animator.SetBool("SelectedEquipment", true);
            animator.SetBool("jumpleft", false);


            // Passing 1958 does not guarantee the inner P branch, which needs more than 1977.
            // There is a one-frame window, with the timer at 1967 or 1977 from an S reset, where
            // only this part runs.
            if (time > 1958)
            {

                animator.SetBool("Done.", false);
                animator.SetBool("TC2 Node Painter", true);
                animator.SetBool("SB_", true);
                animator.SetBool("_Color", false);
            }

            // P must already be held when Alpha8 goes down.
            if (Input.GetKey(KeyCode.P) && time > 1977)

            {
                // The same parameter is set true and then false within this frame. Only the last
                // value set for a parameter in a frame is left for the Animator to evaluate.
                animator.SetBool("run", true);
                animator.SetBool("musicoff", false);
                animator.SetBool("9999", true);
                animator.SetBool("run", false);

                // Dropping the timer to 71 also affects every check later in this same frame and
                // stops the 1433 block until the timer climbs back. From 71 the timer passes 245
                // after 9 frames, since 71 + 21×9 = 260, and passes 1433 after 65 frames.
                time = 71;
            }
        }


        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            animator.SetBool("Hidden/Highlighted/Composite", false);
            animator.SetBool("DestroyMe", true);
            animator.SetBool("Hidden/Post FX/Depth Of Field", true);
        }

        // GetKey reapplies these values on every frame the key is held, not just once.
        if (Input.GetKey(KeyCode.LeftParen))
        {
            animator.SetBool("trotright", false);
            animator.SetBool("vt {0} {1}\n", true);
            animator.SetBool(") is corrupted, restored previous version! Try to reopen the launcher!", true);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            animator.SetBool("Failed to get the EPSV port from: ", false);
            animator.SetBool("Equipment", false);
            animator.SetBool("VisualState", false);
            animator.SetBool("_ScreenLightingParams1", true);
            animator.SetBool("_VelocityTex", false);
            animator.SetBool("SHA-256", true);
            animator.SetBool(" [ClientModule::HandleRegionLoginFailedMessage] Not in login state", true);
            animator.SetBool("--Rotation Infleunce--", true);
            animator.SetBool("_", false);
            animator.SetBool("ExpandButton", false);
            // StartCoroutine with a string looks up an IEnumerator method by that name on this
            // behaviour. Any parameters above have already been applied by the time it starts.
            StartCoroutine("last change");
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            animator.SetBool("index", false);
            animator.SetBool("walk", false);
            animator.SetBool("Dirt", true);
            animator.SetBool("running", true);
            animator.SetBool("Sand", false);
            animator.SetBool(" ", true);
            animator.SetBool("[ClientModule::HandleServerListUpdate] Received update: ", true);
            animator.SetBool("DirtVariation copy", true);
            animator.SetBool("*", false);
            animator.SetBool("CameraRotationActionCW", false);
            animator.SetBool("Health", true);
            animator.SetBool("In", false);
            animator.SetBool("_AddProjector", true);
            animator.SetBool("look", false);
            animator.SetBool("Client.ContextMenuItems", true);
            animator.SetBool("Resonance Audio Listener", false);
            // The string overload also resolves the coroutine by method name. A routine started
            // this way can only be stopped by name.
            StartCoroutine("Simple");
        }

        // Order matters here. This block raises the timer to 1362, which is above the 1005 gate of
        // the next DoubleQuote block. As a result, a single press past 245 runs both blocks in the
        // same frame, and the second block's values win on shared parameters.
        if (Input.GetKeyDown(KeyCode.DoubleQuote) && time > 245)
        {
            animator.SetBool("G", false);
            animator.SetBool("DesertRock_DIFF", true);
            animator.SetBool("DefensiveStance", true);
            animator.SetBool("[-]", false);
            animator.SetBool("sit", true);
            animator.SetBool("PointerDefault", false);
            animator.SetBool("Enable Keyboard Movement", false);
            animator.SetBool("Land", false);
            animator.SetBool("Trigger", true);
            animator.SetBool("SECRET_KEY_PLACEHOLDER", true);
            animator.SetBool("sneakleft", true);
            animator.SetBool("Mouse X", true);
            animator.SetBool("s's'", true);
            animator.SetBool("_MainTex", true);
            animator.SetBool("soundVolume", true);
            animator.SetBool("assfukka", false);
            animator.SetBool("_Saturation", true);
            animator.SetBool("rtp_snow_reflectivness", true);
            animator.SetBool("Failed: '", false);

            // Setting 1362 puts the timer 4 frames short of the 1433 block, since 1362 + 21×4 =
            // 1446. The 1433 block then resumes after about 4 frames unless S or another reset
            // intervenes.
            time = 1362;

        }

        // When the timer is 245 or below, neither DoubleQuote block runs. When it is between 245
        // and 1005 before the press, this block still runs, because of the raise just above.
        if (Input.GetKeyDown(KeyCode.DoubleQuote) && time > 1005)
        {
            animator.SetBool("main", false);
            animator.SetBool("AnimationParamater", false);
            animator.SetBool("Stone", true);
            animator.SetBool("[B]", false);
            animator.SetBool("Mouse Y", true);
            animator.SetBool("sadist", true);
            animator.SetBool("Loop", true);
            animator.SetBool("CloseHtmlWindowMessage receieved before we have entered the game state", false);
            animator.SetBool("tosser", false);
            animator.SetBool("RenderType", true);
            animator.SetBool("@@@@@@@", true);
            animator.SetBool("MinimapBuildings", true);
            animator.SetBool("y", true);
            animator.SetBool("Autoattack", false);
            animator.SetBool("No camera found for layer ", true);
            animator.SetBool("idle", false);
            animator.SetBool("Relief Pack - GeometryBlend/Bumped Detail Snow", false);
            animator.SetBool("YourFTPUsernameHere", false);
            animator.SetBool("growl", true);

        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            animator.SetBool("_occlusionStrength", true);
            animator.SetBool(".patch", false);
        }

        // This holds for every frame Backspace is down, so these two parameters are reasserted
        // each frame. That overrides any false value other blocks may set for them during the
        // hold.
        if (Input.GetKey(KeyCode.Backspace))

        {
            animator.SetBool("_RealTimeMaskWidth", true);
            animator.SetBool("qualityLevel2", true);
        }
    }
}
