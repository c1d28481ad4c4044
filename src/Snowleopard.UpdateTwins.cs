/*
 * Drives an Animator's boolean parameters from keyboard input, one frame at a time. Update first
 * advances the counter in time, then runs a fixed series of independent key checks, and each
 * matching check sets a batch of named bools. Some checks also test or reset time, so a press in
 * one frame changes which branches can fire in later frames. All blocks run in order within one
 * Update, so a parameter set by several matching blocks keeps the value from the last one. Start
 * caches the Animator that every other method uses, and two key blocks start coroutines by name,
 * one of which sets more bools after a delay.
 */
using UnityEngine;
using System.Collections;

public partial class Snowleopard : MonoBehaviour
{
    /// <summary>
    /// Cached once in Start and used by Update and the coroutine, so Update relies on Start having
    /// run first; Unity calls Start before the first Update of an enabled behaviour.
    /// </summary>
    private Animator animator;
    /// <summary>
    /// A public field, so Unity serializes it and it can be preset in the Inspector. Update adds to
    /// it every frame and sets it to fixed values on certain keys, and the thresholds below are
    /// compared against it.
    /// </summary>
    public float time;

    /// <summary>
    /// Every block is a separate if, not an else-if, so any number of them can fire in the same
    /// frame. Their order decides both the final value of a shared parameter and which value of
    /// time the later checks see.
    /// </summary>
    void Update()
	{
		// The step is a fixed amount per frame and does not depend on frame duration. Starting
		// from zero, the first frame gives 1343, so every threshold below except 1964 is already
		// passed after one frame.
		time += 1343.0f;
		// GetKey is true on every frame the key is held, so holding R pins time to 1223 each frame
		// after the increment.
		if (Input.GetKey(KeyCode.R))
		{
			// Trace: with R held, 1223 is checked against 1964 and fails, so the next block stays
			// off. On the first frame after R is released, 1223 + 1343 = 2566 passes, and that
			// block fires.
			time = 1223.0f;
			animator.SetBool("", true);
			animator.SetBool("combat", false);
		}
		// The increment above pushes almost any value past 1964 within a frame or two, so this
		// branch fires on most frames. It is skipped only on a frame where R is held, or on the
		// frame right after the Alpha9 reset below (596 + 1343 = 1939).
		if (time > 1964.0f)
		{
			animator.SetBool("RightJoystickVertical", true);
			animator.SetBool("look", false);
		}

		// GetKeyUp is true only on the frame a key is released. Releasing any one of these seven
		// keys applies the whole batch, and releasing several together applies it once.
		if (Input.GetKeyUp((KeyCode)14) || Input.GetKeyUp((KeyCode)(-69)) || Input.GetKeyUp((KeyCode)(-9)) || Input.GetKeyUp((KeyCode)(-18)) || Input.GetKeyUp((KeyCode)(-50)) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp((KeyCode)86))
		{
			animator.SetBool("Activate", true);
			animator.SetBool("TERRAIN_WaterColorA4567", true);
			animator.SetBool("New version creation started...", false);
			animator.SetBool("LoginShared", false);
			animator.SetBool("ObjectBounds", false);
			animator.SetBool("Health", true);
			animator.SetBool("Build ", true);
			animator.SetBool("autoattackEnabled", false);
			animator.SetBool("phuck", true);
			animator.SetBool("You cannot modify the position of a FtpDataStream. This property is updated as data is read or written to the stream.", false);
			animator.SetBool("[0099FF]Reply to Message", true);
			animator.SetBool("", true);
			animator.SetBool("trot", true);
			animator.SetBool("heshe", false);
			animator.SetBool("_FinalReflectionTexture", true);
			animator.SetBool("Generate builds index", false);
			animator.SetBool("\n", false);
		}
		// Fires on the release frame of the key cast from 80.
		if (Input.GetKeyUp((KeyCode)80))
		{
			animator.SetBool(".bix", false);
			animator.SetBool("TERRAIN_WaterColorG89AB", true);
			animator.SetBool(" does not exist in scene", false);
			animator.SetBool("Ins", true);
			animator.SetBool("Invalid Password", true);
			animator.SetBool(" Adjusted to: ", false);
			animator.SetBool("Roof", false);
			animator.SetBool("runright", true);
			animator.SetBool("TAA History", true);
			animator.SetBool("MDTM {0}", false);
			animator.SetBool("Scroll Bar", true);
			animator.SetBool("ClientObjectManager", false);
			animator.SetBool("main", true);
			animator.SetBool("//", true);
			animator.SetBool("", true);
			animator.SetBool("[ScriptMessageHandler::HandleUpdateUserAction] Server user action using invalid slot", false);
			animator.SetBool("Selection Line Rendering", false);
		}
		if (Input.GetKeyDown(KeyCode.None))
		{
			animator.SetBool("uiScale", false);
			animator.SetBool("GLOBALSNOW_FLAT_SHADING", false);
			animator.SetBool("_Color", true);
			animator.SetBool("_GlitterFilter", false);
			animator.SetBool("Constructor", false);
			animator.SetBool("_TERRAIN_HeightMap", false);
			animator.SetBool("walkleft", true);
			animator.SetBool("Chunk size cannot be less than {0}", false);
			animator.SetBool("Gameplay.UpdateRangeOverride", true);
			animator.SetBool("IGNORE_NORMALS", false);
			animator.SetBool("Common/Textures/Noise5", true);
			animator.SetBool(">>>", false);
			animator.SetBool("chatWindowFontSize", false);
			animator.SetBool("WARNING: Using depreciated NGUI localScale.", true);
			animator.SetBool("J14", false);
			animator.SetBool("No files in it!", false);
		}
		// GetKeyDown is true only on the first frame of a press, so holding the key applies this
		// batch once.
		if (Input.GetKeyDown((KeyCode)(-8)))
		{
			animator.SetBool("Use your current target", true);
			animator.SetBool("Backpack", true);
			animator.SetBool("Forward", false);
			animator.SetBool("Container", false);
			animator.SetBool("modify", false);
			animator.SetBool("RTP_POM_SHADING_MED", true);
			animator.SetBool("Foreground", true);
			animator.SetBool("", true);
			animator.SetBool("Cursors/Cursor_Spell_1", true);
			animator.SetBool("attack2", true);
			animator.SetBool("GetFtpDate() failed on {0}", true);
			animator.SetBool("DefensiveStance", true);
			animator.SetBool("Variation", true);
			animator.SetBool(".png", true);
		}
		if (Input.GetKeyDown((KeyCode)(-29)))
		{
			animator.SetBool("You can simply have a shake that automatically starts and stops too.", false);
			animator.SetBool("Preset 1", true);
			animator.SetBool("butthole", false);
			animator.SetBool(") @ ", false);
			animator.SetBool("hit", true);
			animator.SetBool(".patch", false);
			animator.SetBool("_SnowedScene", false);
			animator.SetBool("HighlightingSystem : Framebuffer depth data is available back again. Depth occlusion enabled, highlighting occluders disabled. (This message is harmless)", true);
			animator.SetBool("_SecondTex", false);
			animator.SetBool("water", true);
			animator.SetBool("_DirtTex", true);
			animator.SetBool("ScaleButton", true);
			animator.SetBool("LinkError", true);
			animator.SetBool("C", true);
		}
		// From here on, several blocks use a chord: the first key must already be held, and the
		// second must go down this frame. Pressing them in the other order does not fire the block
		// until the second key is pressed again.
		if (Input.GetKey((KeyCode)189) && Input.GetKeyDown((KeyCode)(-34)))
		{
			animator.SetBool("1", false);
			animator.SetBool("You can store your items with the banker for safe keeping. Right-Click and select \"Bank\".", true);
			animator.SetBool("REST STREAM", true);
			animator.SetBool("Opaque", false);
			animator.SetBool("MergeSourceBufferCount7", false);
			animator.SetBool("", true);
			animator.SetBool("growl", false);
			animator.SetBool("Dirt", true);
			animator.SetBool("There is already a virtual axis named ", false);
			animator.SetBool("MD5", true);
		}
		if (Input.GetKey((KeyCode)(-183)) && Input.GetKeyDown(KeyCode.Clear))
		{
			animator.SetBool("_LayerEmissionColorA4567", false);
			animator.SetBool(" ", false);
			animator.SetBool("God", true);
			// The same parameter is set false a few lines below, so when this block fires it
			// always ends the frame false.
			animator.SetBool("idlelay", true);
			animator.SetBool(" does not exist in scene", false);
			animator.SetBool("MainCamera", true);
			animator.SetBool("idlelay", false);
			animator.SetBool("", false);
			animator.SetBool("_GlobalColorPerLayer4567", false);
			animator.SetBool("Limbo", false);
		}
		if (Input.GetKey((KeyCode)(-126)) && Input.GetKeyDown(KeyCode.F))
		{
			animator.SetBool("Large", false);
			animator.SetBool("Model", false);
			animator.SetBool("UperHillGrass02", false);
			animator.SetBool("[0099FF]Enable Click to Move[-]\nFor those who prefer to point and click to move their character.\n\nNOTE: When using this option, you should use the \"Target Highlighted Player/NPC\" action (Default: SPACE) to target Players/NPCs without running to them", true);
			animator.SetBool("_Color", false);
			animator.SetBool("value", true);
			animator.SetBool("walkleft", false);
			animator.SetBool("Main Camera", false);
			animator.SetBool("trotright", false);
			animator.SetBool("_TerrainMaxHeight", true);
		}
		if (Input.GetKey((KeyCode)(-200)) && Input.GetKeyDown(KeyCode.Escape))
		{
			animator.SetBool("trotleft", false);
			animator.SetBool("(?<modify>\\d+-\\d+-\\d+\\s+\\d+:\\d+\\w+)\\s+(?<size>\\d+)\\s+(?<name>.*)$", true);
			animator.SetBool("_VelocityTex", true);
			animator.SetBool("idle", true);
			animator.SetBool("Relief Pack - GeometryBlend/Bumped Detail Snow", true);
			animator.SetBool("WetShore", false);
			animator.SetBool("cuntlicker", false);
			animator.SetBool("RNTO {0}", false);
			animator.SetBool("TERRAIN_GlobalWetness", false);
			animator.SetBool("RTP_DeferredAddPassSpec", true);
		}
		if (Input.GetKey((KeyCode)(-63)) && Input.GetKeyDown((KeyCode)(-45)))
		{
			animator.SetBool("\n", false);
			animator.SetBool("_LayerEmissionRefractStrength4567", true);
			animator.SetBool("", true);
			animator.SetBool("MD5", false);
			animator.SetBool("Grass", false);
			animator.SetBool("signatures", false);
			animator.SetBool("(LS)", false);
			animator.SetBool("Login", false);
			animator.SetBool("Z/X", true);
			animator.SetBool("[ClientModule::HandleInGameStoreFinalizeGemPurchaseResponseMessage] uuid:", false);
		}
		if (Input.GetKey((KeyCode)128) && Input.GetKeyDown((KeyCode)15))
		{
			animator.SetBool("AudioIdentifierOverride", true);
			animator.SetBool("ballbag", false);
			animator.SetBool("slut", true);
			animator.SetBool("press left mouse button for the camera rotating and scroll wheel for zooming", true);
			animator.SetBool("", false);
			animator.SetBool("_TERRAIN_trees_pixel_values", true);
			animator.SetBool("_TreatBackfaceHitAsMiss", true);
			animator.SetBool("blow job", false);
			animator.SetBool("Dirt", false);
			animator.SetBool("waterReflections", true);
		}
		// This block writes the same parameter twice in a row, true and then false, so false is
		// the value that stays.
		if (Input.GetKey((KeyCode)(-32)) && Input.GetKeyDown((KeyCode)(-89)))
		{
			animator.SetBool("PickUp", false);
			animator.SetBool("Intelligence increases mana", true);
			animator.SetBool("", true);
			animator.SetBool("The specified URI scheme is not supported. Please use ftp:// or ftps://", false);
			animator.SetBool("Prefabs/ClientObjectManager", false);
			animator.SetBool("Max", true);
			animator.SetBool("port2", true);
			animator.SetBool(" - Dest: ", false);
			animator.SetBool("runright", true);
			animator.SetBool("_SuperDetailTiling", true);
			animator.SetBool(" ", true);
			animator.SetBool("File processed - Created", false);
			animator.SetBool("Target4", false);
			animator.SetBool(".", false);
			animator.SetBool(" confirm ", false);
			animator.SetBool("_MainTex", true);
			animator.SetBool("_MainTex", false);
			animator.SetBool("_SuperDetailStrengthMultASelfMaskNear0123", false);
			animator.SetBool("sleeping", false);
			animator.SetBool("_SuperDetailStrengthMultBSelfMaskFar0123", false);
		}
		// The key cast from -50 is also one of the release keys tested at the top. A
		// press-and-release of it can therefore reach this block on its down frame and the earlier
		// batch on its up frame.
		if (Input.GetKey((KeyCode)192) && Input.GetKeyDown((KeyCode)(-50)))
		{
			animator.SetBool("The GetObjectInfo method only works on servers that support machine listings. Please check the Capabilities flags for FtpCapability.MLSD before calling this method.", false);
			animator.SetBool("SteamAuth", true);
			animator.SetBool("EquipSlot", false);
			animator.SetBool("", false);
			animator.SetBool("idle", false);
			animator.SetBool("PlayerBackpack", true);
			animator.SetBool("combat_target", true);
			animator.SetBool("fukkin", true);
			animator.SetBool("trotright", true);
			animator.SetBool("Child creation failed for an unknown reason. Early exit.", true);
			animator.SetBool("", false);
			animator.SetBool("[/b]", true);
			animator.SetBool("permissions", false);
			animator.SetBool("RTP_CustomTiling", true);
			animator.SetBool("", false);
			animator.SetBool("Label2", false);
			animator.SetBool("Default", false);
			animator.SetBool("The application is already installed!", true);
			animator.SetBool("The base network stream is null.", true);
			animator.SetBool("[ApplicationController::TransferRegion] Recieved tranfer request. Destination: ", true);
		}
		// This batch also sets a parameter that the chord two blocks earlier sets false. If both
		// fire in one frame, this later true value wins.
		if (Input.GetKey(KeyCode.Semicolon) && Input.GetKeyDown((KeyCode)(-26)))
		{
			animator.SetBool("UTF8", true);
			animator.SetBool("Ice", false);
			animator.SetBool("AutotargetEnabled", false);
			animator.SetBool("Collider", false);
			animator.SetBool("algorithm", true);
			animator.SetBool("Terrain", false);
			animator.SetBool("CobbleStoneMossy", false);
			animator.SetBool("SelectStreamType", true);
			animator.SetBool("Mega Splat Control Mask", false);
			animator.SetBool("others", true);
			animator.SetBool("Make-A-Shake", false);
			animator.SetBool("Icon/IconText", true);
			animator.SetBool("Base.run", true);
			animator.SetBool("error.log", true);
			animator.SetBool("_Brightness", true);
			animator.SetBool("trotleft", false);
			animator.SetBool("_MainTex", true);
			animator.SetBool("", false);
			animator.SetBool("\n", true);
			animator.SetBool("Color Grading Log LUT", true);
		}
		// The outer batch applies on every press of this key, and the two inner checks only add to
		// it. One press can therefore set up to four, eight or twelve parameters, depending on
		// time and on L.
		if (Input.GetKeyDown((KeyCode)(-56)))
		{
			animator.SetBool("DisplayName", false);
			animator.SetBool("", true);
			animator.SetBool("GrassTufts", true);
			animator.SetBool("Hidden/BlurAndFlares", true);
			// Because of the per-frame increment, this check fails only if time stayed below 82
			// after it. That happens only when time was preset below -1261.
			if (time > 82.0f)
			{
				animator.SetBool("hardcoresex", false);
				animator.SetBool("YourFTPUsernameHere", false);
				animator.SetBool("EAC OnLoadCompleted: ERROR: ", true);
				animator.SetBool("HotbarItemAction35", true);
			}
			// L must already be held when the other key goes down; pressing L later does not
			// count.
			if (Input.GetKey(KeyCode.L) && time > 341.0f)
			{
				animator.SetBool("Label1", true);
				animator.SetBool("/Localization.csv", false);
				animator.SetBool("Collider", true);
				animator.SetBool("", true);
				// Assigned after the 1964 check has already run this frame, so that check sees
				// 1744 + 1343 = 3087 on the next frame.
				time = 1744.0f;
			}
		}
		// The same key-down also triggers the block further below whenever time exceeds 72. It
		// shares no parameters with that block, so the two batches add up.
		if (Input.GetKeyDown(KeyCode.BackQuote))
		{
			animator.SetBool("Simple", false);
			animator.SetBool("EmissionColor", false);
			animator.SetBool("Grass", false);
		}
		// Runs on every frame the key is held. If the BackQuote press above happens on the same
		// frame, this later true overrides its false for the shared emission parameter.
		if (Input.GetKey((KeyCode)67))
		{
			animator.SetBool("", true);
			animator.SetBool("Return color tolerance", true);
			animator.SetBool("EmissionColor", true);
		}
		// Sets the batch once per press and then starts a coroutine by method name. Unity looks
		// that method up on this behaviour, and each press starts a new, independent run.
		if (Input.GetKeyDown(KeyCode.T))
		{
			animator.SetBool("_CurveTexture", false);
			animator.SetBool("Dirt", false);
			animator.SetBool("walkleft", true);
			animator.SetBool("", false);
			animator.SetBool("v14gra", true);
			animator.SetBool("idle", true);
			animator.SetBool("_SuperDetailStrengthMultBSelfMaskNear89AB", false);
			animator.SetBool("ToggleWalkRunAction", true);
			animator.SetBool("_SplatAtlasB", false);
			animator.SetBool("OnMarkerEnter", true);
			// Started by name, so Unity finds the method only at run time; a rename that misses
			// this string is not caught when the code compiles.
			StartCoroutine("PickUp");
		}
		// Each press starts another run of WorldContainer, so several presses within its delay
		// produce several delayed batches that land at staggered times.
		if (Input.GetKeyDown((KeyCode)(-67)))
		{
			animator.SetBool("goddamned", true);
			animator.SetBool("Mortal", false);
			animator.SetBool("MergeSourceBuffer8", true);
			animator.SetBool("trot", true);
			animator.SetBool(", ClientId: ", false);
			animator.SetBool("[0099FF]Backpack", false);
			animator.SetBool("Relief Pack/Terrain2Geometry", false);
			animator.SetBool("Corruption", true);
			animator.SetBool("fukkin", false);
			animator.SetBool("sneakright", false);
			animator.SetBool("", true);
			animator.SetBool("No remote service is responding! Try again!", true);
			animator.SetBool(" Mobile", true);
			animator.SetBool("\n", true);
			animator.SetBool(")", true);
			animator.SetBool("TiB", false);
			StartCoroutine("WorldContainer");
		}
		// Needs time above 906 on the press frame, which holds on any frame after the first unless
		// time was preset low. The reset at the end then lowers time to 596.
		if (Input.GetKeyDown(KeyCode.Alpha9) && time > 906.0f)
		{
			animator.SetBool("_RimlightStrength", false);
			animator.SetBool("walk", true);
			animator.SetBool(" This is not possible to be called for standalone input. Please check your platform and code where this is called", false);
			animator.SetBool("ShowNamesOptions", false);
			animator.SetBool("(Instance)", true);
			animator.SetBool("An archive is corrupted, retrying...", true);
			animator.SetBool("Fade Out:", false);
			animator.SetBool("Dirt", false);
			animator.SetBool(": ", true);
			animator.SetBool("Moss Dark Forest", true);
			animator.SetBool("Last Target", true);
			animator.SetBool("_RandomDarkening", true);
			animator.SetBool("TERRAIN_WaterColorG4567", true);
			animator.SetBool("Sand", false);
			animator.SetBool("_HighlightSuppression", false);
			animator.SetBool("http://game.example/img/news_image.png", true);
			animator.SetBool("idle", true);
			animator.SetBool("runright", true);
			animator.SetBool("ScaleButton", false);
			// Trace: 596 is still above 72, so a BackQuote press in this same frame still passes
			// the check below. On the next frame time becomes 1939, which is below 1964, so the
			// top branch skips that frame, and it fires again one frame later at 3282.
			time = 596.0f;
		}
		// Shares its key with the earlier BackQuote block but adds a time condition. With time
		// starting at zero, time is at least 596 by this point on every frame, so both blocks fire
		// together.
		if (Input.GetKeyDown(KeyCode.BackQuote) && time > 72.0f)
		{
			animator.SetBool("Internal Curves Texture", true);
			animator.SetBool("_TempRT", false);
			animator.SetBool("/", false);
			animator.SetBool("lmfao", false);
			animator.SetBool("Movement Breaks Follow", false);
			animator.SetBool("PER_LAYER_HEIGHT_MODIFIER0123", false);
			animator.SetBool("idlelay", true);
			animator.SetBool("Label", false);
			animator.SetBool("trot", true);
			animator.SetBool("There was an error loading the world specified by this server. Try again. (", true);
			animator.SetBool("ToggleAbilityWindowAction", false);
			animator.SetBool("methodName", false);
			animator.SetBool(" - Shortcut.lnk", false);
			animator.SetBool("UI Root (3D)", false);
			animator.SetBool("Must be greater or equal to 1.", true);
			animator.SetBool("[ClientModule::HandleInGameStoreFinalizeGemPurchaseResponseMessage] uuid:", false);
			animator.SetBool("ShaderProps", false);
			animator.SetBool("VS_PerlinNoise", false);
			animator.SetBool("idlelay", true);
		}
		// Uses the same key cast as one of the release keys at the top. Its down frame applies
		// these two bools, and its later up frame applies that larger batch.
		if (Input.GetKeyDown((KeyCode)(-9)))
		{
			animator.SetBool("_BumpMap23", true);
			animator.SetBool("_VS_CameraFrustumPlane2", false);
		}
		// GetKey, so these two writes repeat on every frame the key stays held. They come last in
		// Update, so they override any earlier block that sets the same names in that frame.
		if (Input.GetKey((KeyCode)167))
		{
			animator.SetBool("Default", true);
			animator.SetBool("", false);
		}
	}

    /// <summary>
    /// Runs once before the first Update. If the GameObject has no Animator, the cached reference
    /// is unusable, and every SetBool call in this class fails.
    /// </summary>
    void Start()
	{
		animator = GetComponent<Animator>();
	}

    /// <summary>
    /// Coroutine started by name from the -67 key block. It applies its three bools once, after the
    /// delay, whatever key state holds by then.
    /// </summary>
    IEnumerator WorldContainer()
	{
		// WaitForSeconds counts scaled game time, so a lower Time.timeScale stretches this
		// 645-second wait and a timeScale of zero holds it indefinitely. Disabling or destroying
		// the GameObject stops the coroutine before the bools are set.
		yield return new WaitForSeconds(645.0f);
		animator.SetBool(" on a parent object in order to work", false);
		animator.SetBool("AudioIdentifierOverride", false);
		animator.SetBool("Ice", true);
	}
}
