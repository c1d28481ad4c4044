/*
 * Drives an Animator's boolean parameters from keyboard input on one component. Each frame, Update
 * raises the float counter time, then tests a fixed sequence of key conditions. Each condition
 * that holds writes a batch of SetBool calls, and some also reset time or start a coroutine. The
 * blocks run top to bottom within one Update, so a parameter written by two firing blocks keeps
 * the later value, and a change to time in one block is seen by the gates below it in the same
 * frame. _MainTex is the coroutine that one key block starts by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using System.Xml.Serialization;
public partial class Snowleopard : MonoBehaviour
{
    /// <summary>
    /// Unity calls this once per frame while the component is enabled. Every branch reads Input
    /// state for that frame, so GetKeyDown and GetKeyUp blocks fire on one frame per press or
    /// release, and GetKey blocks fire on every frame the key is held. The bare braces around each
    /// block only add scope. They declare nothing, so their order, not their nesting, decides the
    /// result.
    /// </summary>
    private void Update()
    {
        // The counter grows by a fixed 308 per frame, not per second, so each threshold below is
        // reached after a number of frames. Starting from 0, the counter reads 308, 616, 924, then
        // 1232. It passes 572 on the second frame, 997 and 1059 on the fourth, and 1553 on the
        // sixth.
        time = time + 308;

        {
            // This is held-key logic, so it runs on every frame the key stays down. It runs after
            // the increment, so the reset below overwrites whatever the increment produced.
            if (Input.GetKey((KeyCode)(-97)))
            {
                // While this key is held, time is pinned at 1479 after each increment. As a
                // result, the >1059, >572, >997 and >149 gates below all pass in that frame, and
                // the >1553 gate never does.
                time = 1479f;
                animator.SetBool("MappingModifier", true);
                animator.SetBool("turnleft", false);
            }
            if (time > 1059f)
            {
                animator.SetBool("Mapping", false);
                animator.SetBool("%", true);
            }
        }
        {
            // The seven GetKeyUp tests are ORed, so releasing any one of them, or several in the
            // same frame, applies this batch once. Key 7 is also tested with GetKeyDown further
            // down, so pressing it fires that block and releasing it fires this one.
            if (Input.GetKeyUp((KeyCode)24) || Input.GetKeyUp((KeyCode)(-32)) || Input.GetKeyUp((KeyCode)(-8)) || Input.GetKeyUp((KeyCode)169) || Input.GetKeyUp((KeyCode)7) || Input.GetKeyUp((KeyCode)(-39)) ||
                Input.GetKeyUp((KeyCode)84))
            {
                animator.SetBool("Mouse X", false);
                animator.SetBool("[NGUI] Mesh", false);
                animator.SetBool("Scale", true);
                animator.SetBool("RGBA Texture Mask", false);
                animator.SetBool("_occlusionStrength", false);
                animator.SetBool("Gizmo Unlit Mesh", true);
                animator.SetBool("LOW", false);
                animator.SetBool("Health", false);
                animator.SetBool("getup", true);
                animator.SetBool("WispIndex", false);
                animator.SetBool("_Color", true);
                animator.SetBool("Enable Shift+Middle Panning", true);
                animator.SetBool("Launch your game with Launcher! You can't open your game without it! Application will now quit!", false);
                animator.SetBool("\"", true);
                animator.SetBool("_RcpAspect", true);
                animator.SetBool("ShowInteractionMenu", false);
                animator.SetBool("_TerrainSize", true);
            }
        }
        {
            // The batch fires only on the frame this key is released. Some parameters written
            // here, such as "look", are written again by later blocks, so when both fire in one
            // frame the later write wins.
            if (Input.GetKeyUp((KeyCode)(-110)))
            {
                animator.SetBool("_HeightMap", false);
                animator.SetBool("Config file cannot be loaded!", false);
                animator.SetBool("Label", true);
                animator.SetBool("Gameplay.IGSGetUserData", false);
                animator.SetBool("Error", true);
                animator.SetBool("nigga", false);
                animator.SetBool("username", true);
                animator.SetBool("_ClipArgs0", false);
                animator.SetBool("", false);
                animator.SetBool("[/SUP]", true);
                animator.SetBool("Mouse Y", false);
                animator.SetBool("Unloading Unused Assets from Streamer", false);
                animator.SetBool("_BumpMap23", true);
                animator.SetBool("look", true);
                animator.SetBool("Default", true);
                animator.SetBool("TERRAIN_WaterColorB89AB", true);
                animator.SetBool("Patching process is now completed! Press LAUNCH button!", true);
            }
        }
        {
            if (Input.GetKeyDown((KeyCode)7))
            {
                animator.SetBool("_GlitterDensity", false);
                animator.SetBool("", true);
                animator.SetBool("_MaxOutline", false);
                animator.SetBool("SHA-512*", true);
                animator.SetBool("disable Unity's shadows", false);
                animator.SetBool("StartSmoothZoom", false);
                animator.SetBool("Build ", true);
                animator.SetBool("_GlobalColorLoBlend0123", false);
                animator.SetBool("Night Start and End shouldn't be the same! Using defaults!", true);
                animator.SetBool("30000005-player-skill4_ride", true);
                animator.SetBool("_MipmapBias", true);
                animator.SetBool("[-]", true);
                animator.SetBool("The specified data channel type is not implemented.", true);
                animator.SetBool("string.Format(2): ", false);
                animator.SetBool("Health", false);
                animator.SetBool("Gameplay.IGSPurchaseSub", true);
            }
        }
        {
            if (Input.GetKeyDown((KeyCode)37))
            {
                animator.SetBool("IsDead", true);
                animator.SetBool("There is already a virtual button named ", true);
                animator.SetBool("trotright", true);
                animator.SetBool("vca:/MASTER", true);
                animator.SetBool("runright", true);
                animator.SetBool("_Tile8RT", true);
                animator.SetBool("(disabled)", false);
                animator.SetBool("Idle", false);
                animator.SetBool("TERRAIN_WaterMetallic0123", true);
                animator.SetBool("Tenkoku DynamicSky", true);
                animator.SetBool("UperHillGrass02", true);
                animator.SetBool("Horizontal", true);
                animator.SetBool("Immortal", false);
                animator.SetBool("_ConsoleSettings", false);
            }
        }
        {
            if (Input.GetKeyDown((KeyCode)(-3)))
            {
                animator.SetBool("running", true);
                animator.SetBool("son-of-a-bitch", false);
                animator.SetBool("./", false);
                animator.SetBool("CreateDirectory(\"{0}\", {1}): Create non-existent parent: {2}", false);
                animator.SetBool("The specified data channel type is not implemented.", false);
                animator.SetBool("RTP_POM_SHADING_MED", false);
                animator.SetBool("", true);
                animator.SetBool("NLST", true);
                animator.SetBool("UpdateUserAction", false);
                animator.SetBool("Cursors/Cursor_PickUp", false);
                animator.SetBool("Issue detected!", false);
                animator.SetBool("DoorOpen", true);
                animator.SetBool("Button2", false);
                animator.SetBool("Something goes wrong during new version building process init!", false);
            }
        }
        {
            if (Input.GetKey((KeyCode)(-96)) && Input.GetKeyDown((KeyCode)115))
            {
                animator.SetBool("1", true);
                animator.SetBool("SetRTSCameraPosition", false);
                animator.SetBool("Fade Out:", false);
                animator.SetBool("_BumpTex", false);
                animator.SetBool("Contains: ", true);
                animator.SetBool("runright", false);
                animator.SetBool("StaticCollisionData", true);
                animator.SetBool("Client.ExecuteJavascript", false);
                animator.SetBool("[ClientModule::HandleInGameStorePurchaseGemsResponseMessage] uuid:", true);
                animator.SetBool("phukking", true);
            }
        }
        {
            if (Input.GetKey((KeyCode)(-130)) && Input.GetKeyDown((KeyCode)19))
            {
                animator.SetBool("Dirt", false);
                animator.SetBool("l3itch", true);
                animator.SetBool("HotbarItemAction5", true);
                animator.SetBool("Capacity", true);
                animator.SetBool("boner", false);
                animator.SetBool("(RB)", true);
                animator.SetBool("right", false);
                animator.SetBool("Navmesh Colliders", true);
                animator.SetBool("Gameplay.RequestPickUp", true);
                animator.SetBool("_Vignette_Settings", false);
            }
        }
        {
            if (Input.GetKey((KeyCode)(-199)) && Input.GetKeyDown((KeyCode)37))
            {
                animator.SetBool("No remote patches available!", true);
                animator.SetBool("_InRow", true);
                animator.SetBool("_FoamContrast", false);
                animator.SetBool("Installation failed!", false);
                animator.SetBool("Activated", true);
                animator.SetBool("_DitheringTex", true);
                animator.SetBool(" / ", false);
                animator.SetBool("Ratio", false);
                animator.SetBool("[-]\nThis takes your character into and out of combat mode. When your character is in combat mode, he will automatically swing at his current target when it is in range.", false);
                animator.SetBool("_History3Weight", true);
            }
        }
        {
            // Like the other chords, this fires once per press of the second key. Keeping it held
            // does nothing more until it is released and pressed again.
            if (Input.GetKey((KeyCode)(-141)) && Input.GetKeyDown((KeyCode)69))
            {
                animator.SetBool("AwesomeTechnologies/Billboards/RenderDiffuseAtlasTreeCreator", true);
                animator.SetBool("AllNames", false);
                animator.SetBool("stream", true);
                animator.SetBool("", true);
                animator.SetBool("_HueVariation", false);
                animator.SetBool("Icon", true);
                animator.SetBool("_TERRAIN_WAVELENGTH", true);
                animator.SetBool("FPSLock", true);
                animator.SetBool("No current version found, starting installation!", false);
                animator.SetBool("mutherfucker", false);
            }
        }
        {
            if (Input.GetKey((KeyCode)76) && Input.GetKeyDown((KeyCode)19))
            {
                animator.SetBool("Update", true);
                animator.SetBool("/version", true);
                animator.SetBool("RTP_CustomTiling", false);
                animator.SetBool("(Instance)", true);
                animator.SetBool("qualityLevel2", false);
                animator.SetBool("", false);
                animator.SetBool("Login.LoginLinkAccountToSteamID", false);
                animator.SetBool("WeaponHolsteredState", true);
                animator.SetBool("MergeSourceBufferCount3", false);
                animator.SetBool("Deactivate", true);
            }
        }
        {
            // This batch writes the empty-named parameter twice with the same value, so the repeat
            // does not change the outcome.
            if (Input.GetKey((KeyCode)33) && Input.GetKeyDown((KeyCode)65))
            {
                animator.SetBool("_CurveTexture", true);
                animator.SetBool("", true);
                animator.SetBool("OnMarkerEnter", false);
                animator.SetBool("Cobblestone_DIFF", true);
                animator.SetBool("", true);
                animator.SetBool("[c]", false);
                animator.SetBool("IsSneaking", true);
                animator.SetBool("Player", true);
                animator.SetBool("purchasesubscription", true);
                animator.SetBool("Downloading file...", false);
            }
        }
        {
            // The batch writes "walk" twice, true and then false. Because SetBool calls take
            // effect in call order within the frame, this block leaves "walk" false when it fires.
            if (Input.GetKey((KeyCode)53) && Input.GetKeyDown((KeyCode)10))
            {
                animator.SetBool("turnleft", false);
                animator.SetBool("_CutTex", false);
                animator.SetBool("Coordinate outside allowed range", false);
                animator.SetBool("look", false);
                animator.SetBool("Dirt", true);
                animator.SetBool("_Color", false);
                animator.SetBool("PassiveStance", false);
                animator.SetBool("IsDragging", true);
                animator.SetBool("MB", true);
                animator.SetBool("walk", true);
                animator.SetBool("ToggleAutorunAction", true);
                animator.SetBool("AT_HUE_VARIATION_OFF", false);
                animator.SetBool("Creating index...", true);
                animator.SetBool("walk", false);
                animator.SetBool("\r", true);
                animator.SetBool("SnowParticleSystem", false);
                animator.SetBool("", false);
                animator.SetBool("", true);
                animator.SetBool("EmissionColor", false);
                animator.SetBool("run", false);
            }
        }
        {
            if (Input.GetKey((KeyCode)(-17)) && Input.GetKeyDown((KeyCode)114))
            {
                animator.SetBool("_GlobalColorColormapLoSat89AB", false);
                animator.SetBool("TargetSelfAction", false);
                animator.SetBool("VS_MegsSplatParam", false);
                animator.SetBool("_MainTex", true);
                animator.SetBool("twathead", true);
                animator.SetBool("growl", true);
                animator.SetBool("unix.mode=(?<mode>\\d+);", false);
                animator.SetBool("roar", true);
                animator.SetBool("_Color", false);
                animator.SetBool("Update", true);
                animator.SetBool("DefaultInteraction", true);
                animator.SetBool("", true);
                animator.SetBool("sneak", false);
                animator.SetBool("", true);
                animator.SetBool("/", true);
                animator.SetBool("[-]", false);
                animator.SetBool("TERRAIN_Flow89AB", true);
                animator.SetBool("", true);
                animator.SetBool("Opaque", true);
                animator.SetBool("The signature file appears to be corrupt; at least one chunk has data missing.", true);
            }
        }
        {
            if (Input.GetKey((KeyCode)(-163)) && Input.GetKeyDown((KeyCode)(-95)))
            {
                animator.SetBool("_ST_WindLeaf2RippleID", true);
                animator.SetBool("OnDestroy event can not be used with ChildObject", false);
                animator.SetBool("EXIT ", false);
                animator.SetBool("Mortal", true);
                animator.SetBool("_NeighborMaxTex", false);
                animator.SetBool("_Texture", true);
                animator.SetBool("StaticInit", true);
                animator.SetBool("_Control2", true);
                animator.SetBool("TC2", true);
                animator.SetBool("No default TaskDistributor found, please create a new TaskDistributor instance before calling this property.", false);
                animator.SetBool("Reply to Message", false);
                animator.SetBool("RTP_AO_4567", false);
                animator.SetBool("", false);
                animator.SetBool("modify", false);
                animator.SetBool("This version (", true);
                animator.SetBool("State Played ", false);
                animator.SetBool(".patch", false);
                animator.SetBool("MD5", false);
                animator.SetBool("_ScreenEdgeFading", true);
                animator.SetBool("_MainTex", false);
            }
        }
        {
            // The outer press applies the first four writes unconditionally. The two nested gates
            // then read time as it stands after the increment and any reset made earlier in this
            // frame.
            if (Input.GetKeyDown((KeyCode)(-126)))
            {
                animator.SetBool("DesertCrack", true);
                animator.SetBool("Toggle Health Bars", false);
                animator.SetBool("_Grain_Params2", false);
                animator.SetBool("Playlists: ", true);

                if (time > 572f)
                {
                    animator.SetBool("[0099FF]Show Object Handles For ", false);
                    animator.SetBool("No AudioListener found in the scene", true);
                    animator.SetBool("Die", true);
                    animator.SetBool("masterb8", true);
                }
                // Both conditions must hold on the frame of the outer press: key 30 held and time
                // above 997. Counting from 0, that is the fourth frame or later.
                if (Input.GetKey((KeyCode)30) && time > 997f)
                {
                    animator.SetBool("Snow", false);
                    animator.SetBool(" file", false);
                    animator.SetBool("[-]", true);
                    animator.SetBool("prick", false);
                    time = 1424f;
                }
            }
        }
        {
            // This is a three-write batch on a single press, with no time gate.
            if (Input.GetKeyDown((KeyCode)(-68)))
            {
                animator.SetBool("Chunk size cannot be less than {0}", false);
                animator.SetBool("Something goes terribly wrong during PatchBuilder init process!", false);
                animator.SetBool("ToggleAllegianceWindowAction", false);
            }
        }
        {
            // This is held-key logic. The three parameters are rewritten to true every frame the
            // key stays down, and nothing here sets them false on release.
            if (Input.GetKey((KeyCode)(-90)))
            {
                animator.SetBool("UnitFrame", true);
                animator.SetBool(" -> ", true);
                animator.SetBool("SHA-256", true);
            }
        }
        {
            // After the writes, the coroutine is started by name through the string overload of
            // StartCoroutine, which looks for a method with that name on this behaviour.
            if (Input.GetKeyDown((KeyCode)21))
            {
                animator.SetBool("\n", false);
                animator.SetBool("RTP_glossMin0123", false);
                animator.SetBool("version", true);
                animator.SetBool("Prefabs/ClientObjectManager", true);
                animator.SetBool("dirt_1_darker", false);
                animator.SetBool("MeshEffect", true);
                animator.SetBool("Weight", true);
                animator.SetBool("More than one instance of SingletonMonoBehaviour ", false);
                animator.SetBool("_MainTex", false);
                animator.SetBool("", false);
                // The string-based overload resolves the method by name when called, so a rename
                // of the target method is not caught by the compiler.
                StartCoroutine("HideTransform: ");
            }
        }
        {
            // This is the only block that starts _MainTex, and it does so after all its SetBool
            // writes have been issued.
            if (Input.GetKeyDown((KeyCode)52))
            {
                animator.SetBool("Grass", true);
                animator.SetBool("Hidden/Relief Pack/ReliefTerrain2GeometryBlendBase", false);
                animator.SetBool("_MainTex", false);
                animator.SetBool("_BaseTex", true);
                animator.SetBool("waterReflections", true);
                animator.SetBool("Missing client Object ID: ", false);
                animator.SetBool("Main Camera", true);
                animator.SetBool("Hidden/Glow Downsample", false);
                animator.SetBool("sneakright", true);
                animator.SetBool("", false);
                animator.SetBool("phukking", true);
                animator.SetBool("LoginConnection", true);
                animator.SetBool("name", false);
                animator.SetBool("TextHighlight", true);
                animator.SetBool("", true);
                animator.SetBool("Sitting", true);
                // This name matches the _MainTex method below, so each press of key 52 starts a
                // new, independent coroutine instance rather than restarting an existing one.
                StartCoroutine("_MainTex");
            }
        }
        {
            if (Input.GetKeyDown((KeyCode)(-35)) && time > 1553)
            {
                animator.SetBool("combat_target", true);
                animator.SetBool("Gameplay.IGSFinalizeGemPurchase", false);
                animator.SetBool("WalkCycle", true);
                animator.SetBool("TextHighlight", true);
                animator.SetBool("Model", false);
                animator.SetBool("sneakleft", true);
                animator.SetBool("WeaponGrip", true);
                animator.SetBool("attack_target", true);
                animator.SetBool("Max", false);
                animator.SetBool("PointLeft", false);
                animator.SetBool("Default", false);
                animator.SetBool("CombatStance", false);
                animator.SetBool("Buy", false);
                animator.SetBool("BodyPartFacialHair", false);
                animator.SetBool(" (Instance)", false);
                animator.SetBool("RenderType", false);
                animator.SetBool("", true);
                animator.SetBool("_ChannelMixerRed", true);
                animator.SetBool("_Cutoff", true);
                // This drops time back below the gate. The next frame brings it to 1373 (still
                // closed), and the one after to 1681 (open), so this action can repeat at most
                // once per two frames after the first.
                time = 1065;
            }
        }
        {
            // The threshold of 149 is passed once time has been incremented at least once from 0.
            // It also passes after either reset above.
            if (Input.GetKeyDown((KeyCode)(-63)) && time > 149)
            {
                animator.SetBool("\n[FF0000]", true);
                animator.SetBool("", true);
                animator.SetBool("vca:/MASTER", false);
                animator.SetBool("", false);
                animator.SetBool("dinks", false);
                animator.SetBool("PS", true);
                animator.SetBool("_TERRAIN_HeightMap", false);
                animator.SetBool("RenderSceneRoot", false);
                animator.SetBool("ObjectBounds", true);
                animator.SetBool("Patching process is now completed! Press LAUNCH button!", false);
                animator.SetBool("IsTriggered", false);
                animator.SetBool("'", false);
                animator.SetBool("Shift+", false);
                animator.SetBool("OnMarkerExit", false);
                animator.SetBool("idle", true);
                animator.SetBool("_MaxCoC", true);
                animator.SetBool("threat", true);
                animator.SetBool("[0099FF]Target Last", false);
                animator.SetBool("ReleaseFlockChild", true);
            }
        }
        {
            // This is a two-write press batch with no time gate.
            if (Input.GetKeyDown((KeyCode)(-100)))
            {
                animator.SetBool("Path_New_Sand", true);
                animator.SetBool("default", true);
            }
        }
        {
            if (Input.GetKey((KeyCode)187))
            {
                animator.SetBool("The hash algorithm '{0}' is not supported in this version of Octodiff", false);
                animator.SetBool("rtp_mipoffset_caustics", true);
            }
        }
    }
    
    /// <summary>
    /// The coroutine hands back a StateRoutine built with 1 and with this behaviour as Owner. What
    /// Unity then iterates each frame is that object's IEnumerator implementation, so the
    /// coroutine's steps and lifetime are decided there.
    /// </summary>
    IEnumerator _MainTex()
    {
        return new StateRoutine(1) { Owner = this };
    }
}
