/*
 * Drives the Animator held in polarbear from the keyboard. Each frame, Update and then LateUpdate
 * check a fixed list of keys, and for every key held down they write a group of bool parameters
 * and sometimes start a coroutine by name. The two methods share only that Animator. Blocks run
 * top to bottom and LateUpdate follows Update, so when several held keys write the same parameter,
 * the last write of the frame wins. The two coroutines at the end wait a long scaled-time delay
 * and then write their own pair of parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
	/// <summary>
	/// Called once per frame while the component is enabled. Each if is independent, with no else,
	/// so any number of blocks can fire in one frame. By Unity's default order these writes come
	/// before the internal animation update of the same frame.
	/// </summary>
	private void Update()
	{
		// GetKey is true on every frame the key stays down, not only on the press, so these
		// parameters are rewritten each frame it is held. The same key is tested again further
		// down, so both blocks fire together.
		if (Input.GetKey((KeyCode)30))
		{
			this.polarbear.SetBool("(LB)", true);
			this.polarbear.SetBool("Disabled", false);
		}
		// A raw integer is cast to KeyCode here. GetKey compares against that value exactly as
		// given, with no range check in this code.
		if (Input.GetKey((KeyCode)(-62)))
		{
			this.polarbear.SetBool("", false);
			this.polarbear.SetBool("ambientOcclusion", false);
			this.polarbear.SetBool("      Rotation Influence: ", true);
		}
		if (Input.GetKey(KeyCode.C))
		{
			this.polarbear.SetBool("Couldn't determine the full path of this object:{0}{1}", true);
			this.polarbear.SetBool("attack2", false);
			this.polarbear.SetBool("Dirt", true);
		}
		if (Input.GetKey((KeyCode)(-119)))
		{
			this.polarbear.SetBool("_HighlightingOffsetFactor", true);
			this.polarbear.SetBool("WeaponGrip", true);
			this.polarbear.SetBool("runright", true);
		}
		if (Input.GetKey((KeyCode)20))
		{
			this.polarbear.SetBool("_Mask", true);
			this.polarbear.SetBool("attack3", false);
			this.polarbear.SetBool("Something goes terribly wrong during PatchBuilder init process!", false);
			this.polarbear.SetBool("EditorOnly", false);
			this.polarbear.SetBool("TERRAIN_WaterEmission0123", false);
			this.polarbear.SetBool("sleep", false);
			this.polarbear.SetBool("qualityLevel2", false);
		}
		if (Input.GetKey((KeyCode)80))
		{
			this.polarbear.SetBool("OnDrop", false);
			this.polarbear.SetBool("trotleft", false);
			this.polarbear.SetBool("(Instance)", false);
			this.polarbear.SetBool("_TileMaxLoop", true);
			this.polarbear.SetBool("", false);
		}
		if (Input.GetKey((KeyCode)(-1)))
		{
			this.polarbear.SetBool("/Resources/UI/Items/Object", false);
			this.polarbear.SetBool("./", true);
			// If this key and the key tested in the next block are both held, "run" is set true
			// here and then false below, so it ends the frame false.
			this.polarbear.SetBool("run", true);
			this.polarbear.SetBool("CancelAction", true);
			this.polarbear.SetBool("event", true);
		}
		// This key code is tested again near the end of Update, so holding it also sets
		// FriendButton and starts a coroutine.
		if (Input.GetKey((KeyCode)(-85)))
		{
			this.polarbear.SetBool("[0099FF]Seasons Window", false);
			this.polarbear.SetBool("_StencilRefValue", true);
			this.polarbear.SetBool("MMM dd  yyyy", true);
			this.polarbear.SetBool("run", false);
			this.polarbear.SetBool("SecondaryCausticsProjector", false);
		}
		if (Input.GetKey(KeyCode.U))
		{
			this.polarbear.SetBool("RA", true);
			this.polarbear.SetBool("door_open", false);
			this.polarbear.SetBool("[/sub]", false);
			this.polarbear.SetBool("Collider", true);
			this.polarbear.SetBool("_MainTex", false);
		}
		if (Input.GetKey((KeyCode)(-74)))
		{
			this.polarbear.SetBool("JSON: ", true);
			this.polarbear.SetBool("(?<name>.+)\\.(?<extension>.+);(?<version>\\d+)\\s+(?<size>\\d+)\\s+(?<modify>\\d+-\\w+-\\d+\\s+\\d+:\\d+)", false);
		}
		if (Input.GetKey(KeyCode.Alpha2))
		{
			this.polarbear.SetBool("The signature file appears to be corrupt.", true);
			this.polarbear.SetBool("p0rn", false);
		}
		if (Input.GetKey(KeyCode.Period))
		{
			this.polarbear.SetBool("ColliderStreamerManager", true);
			this.polarbear.SetBool("Grass", false);
		}
		if (Input.GetKey((KeyCode)(-56)))
		{
			// "Grass" is also cleared by the Period block above. Holding either key gives the same
			// result, so order does not matter for this parameter.
			this.polarbear.SetBool("Grass", false);
			this.polarbear.SetBool("idle", false);
		}
		if (Input.GetKey((KeyCode)30))
		{
			this.polarbear.SetBool("look", false);
			this.polarbear.SetBool("CapSlider/Thumb", false);
			this.polarbear.SetBool("_NGUI Debug", false);
		}
		if (Input.GetKey((KeyCode)77))
		{
			this.polarbear.SetBool("ObjectOffset", false);
			this.polarbear.SetBool("turnleft", true);
		}
		if (Input.GetKey(KeyCode.Hash))
		{
			this.polarbear.SetBool("Failed to get the EPSV port from: ", false);
			this.polarbear.SetBool("USER_LUT", false);
			this.polarbear.SetBool("Standard", true);
			this.polarbear.SetBool("{0}.{1}{2}{3}", false);
		}
		if (Input.GetKey(KeyCode.Dollar))
		{
			this.polarbear.SetBool("Stone", false);
			this.polarbear.SetBool("TERRAIN_WaterGlossDamper0123", true);
		}
		// This overload looks the key up by its name string instead of a KeyCode, and Unity
		// resolves that name on every call.
		if (Input.GetKey("{0}: {1}%"))
		{
			this.polarbear.SetBool("(Instance)", false);
			this.polarbear.SetBool("Fitting method with the given name was not found.", false);
			this.polarbear.SetBool("running", true);
			this.polarbear.SetBool("Custom Nature/Tree Creator Bark Optimized - Transparent", true);
		}
		if (Input.GetKey("Damage adds to the amount of damage done in combat"))
		{
			this.polarbear.SetBool("_BorderColor", false);
			this.polarbear.SetBool("OverheadPanel", false);
			this.polarbear.SetBool("", false);
			this.polarbear.SetBool("0", false);
		}
		if (Input.GetKey("mode"))
		{
			this.polarbear.SetBool("version", true);
			this.polarbear.SetBool("'", true);
			// This block comes after the block that sets "runright" true. With both keys held,
			// "runright" finishes the frame false.
			this.polarbear.SetBool("runright", false);
			// Starting a coroutine by string only finds IEnumerator methods on this MonoBehaviour
			// with exactly that name. Because it runs every frame the key is held, holding it for
			// 60 frames starts 60 separate instances.
			base.StartCoroutine("Cursors/Cursor_MobileInteract");
		}
		if (Input.GetKey("pisser"))
		{
			this.polarbear.SetBool("\n", false);
			this.polarbear.SetBool("RGBA Texture Mask", true);
			this.polarbear.SetBool("call", false);
			base.StartCoroutine("_BumpMap45");
		}
		if (Input.GetKey((KeyCode)(-107)))
		{
			this.polarbear.SetBool("_PlaneOrigin", false);
			this.polarbear.SetBool("ToggleAutorunAction", false);
			this.polarbear.SetBool("jifei_ride", false);
			this.polarbear.SetBool("walkleft", false);
			this.polarbear.SetBool("ToggleFriendWindowAction", true);
		}
		if (Input.GetKey((KeyCode)(-169)))
		{
			this.polarbear.SetBool("_GlobalColorColormapHiSat0123", true);
			this.polarbear.SetBool("_MIPmult89AB", false);
			// As with the other string starts, a new coroutine is requested on every frame this
			// key stays down.
			base.StartCoroutine("");
		}
		if (Input.GetKey((KeyCode)195))
		{
			this.polarbear.SetBool("_SuperDetailStrengthMultA89AB", false);
			this.polarbear.SetBool("TERRAIN_WaterLevelSlopeDamp0123", true);
			base.StartCoroutine("rtp_snow_strength");
		}
		if (Input.GetKey((KeyCode)(-85)))
		{
			this.polarbear.SetBool("FriendButton", true);
			this.polarbear.SetBool("POOL CONTAINER STACK DATA:\n", false);
			base.StartCoroutine("_GlitterDensity");
		}
		if (Input.GetKey((KeyCode)68))
		{
			this.polarbear.SetBool("TERRAIN_FlowMipOffset", true);
			this.polarbear.SetBool("Gameplay.IGSPurchaseItem", false);
			base.StartCoroutine("GiB");
		}
	}

	/// <summary>
	/// Runs after every Update of the frame and after the default internal animation update. Values
	/// written here override same-named values from Update, but by default the Animator reads them
	/// on the next frame's evaluation.
	/// </summary>
	private void LateUpdate()
	{
		if (Input.GetKey(KeyCode.Alpha9))
		{
			this.polarbear.SetBool("runleft", false);
			this.polarbear.SetBool("_GrabTexture", false);
		}
		if (Input.GetKey((KeyCode)(-50)))
		{
			this.polarbear.SetBool("DITHERING", true);
			this.polarbear.SetBool("_VerticalTexture", false);
			// "Dirt" was set true by the C block in Update. If both keys are held, this later
			// write leaves it false.
			this.polarbear.SetBool("Dirt", false);
		}
		if (Input.GetKey(KeyCode.LeftParen))
		{
			this.polarbear.SetBool("_ReflectionTex", true);
			this.polarbear.SetBool("Arrow", false);
			this.polarbear.SetBool("Sand", true);
		}
		if (Input.GetKey(KeyCode.Minus))
		{
			// This overrides the true written to the same parameter in Update when both keys are
			// held.
			this.polarbear.SetBool("JSON: ", false);
			this.polarbear.SetBool("UseLODs", false);
			this.polarbear.SetBool("Defensive", true);
		}
		if (Input.GetKey((KeyCode)124))
		{
			this.polarbear.SetBool("NoInteract", true);
			this.polarbear.SetBool("AwesomeTechnologies/Billboards/RenderDiffuseAtlasTreeCreator", true);
			this.polarbear.SetBool("TerrainTextures/TerrainTexture13", false);
			this.polarbear.SetBool("_TreesMapGlobal", true);
			this.polarbear.SetBool("modify", false);
			this.polarbear.SetBool("_TempTexture", true);
			this.polarbear.SetBool("http://www.yourwebsite.com/logo.png", true);
		}
		if (Input.GetKey((KeyCode)(-108)))
		{
			this.polarbear.SetBool("OnFall", false);
			this.polarbear.SetBool("There are no remote builds files to install!", true);
			this.polarbear.SetBool("", true);
			this.polarbear.SetBool("Graphics", false);
			this.polarbear.SetBool("sneakright", true);
		}
		if (Input.GetKey((KeyCode)4))
		{
			this.polarbear.SetBool("walk", true);
			this.polarbear.SetBool("ShowPvPToggle", false);
			// "running" can be set true in Update by a named-key block. When both are held, this
			// later write makes it false.
			this.polarbear.SetBool("running", false);
			this.polarbear.SetBool("IconObjectColor", false);
			this.polarbear.SetBool("_LayerBrightness2Spec4567", true);
		}
		// The same key code is tested again a few blocks later, so holding it runs both groups of
		// writes in this order.
		if (Input.GetKey((KeyCode)(-61)))
		{
			this.polarbear.SetBool("", false);
			this.polarbear.SetBool("YourFTPUsernameHere", false);
			this.polarbear.SetBool("Language", true);
			this.polarbear.SetBool("NotifyObjectPropertyChanged", false);
			this.polarbear.SetBool("Gameplay.DynamicWindowResponse", true);
		}
		if (Input.GetKey((KeyCode)(-96)))
		{
			this.polarbear.SetBool("TERRAIN_WaterLevel4567", true);
			this.polarbear.SetBool("LeftFrameSprite", false);
			this.polarbear.SetBool("Chunk size cannot be less than {0}", true);
			this.polarbear.SetBool("bite", true);
			this.polarbear.SetBool("mothafucks", true);
		}
		if (Input.GetKey(KeyCode.Caret))
		{
			this.polarbear.SetBool("HandleUpdateChatChannels called before ChatChannelSelector Start was called", false);
			this.polarbear.SetBool("DefaultInteraction", false);
		}
		if (Input.GetKey((KeyCode)24))
		{
			this.polarbear.SetBool("Y", false);
			this.polarbear.SetBool("walkright", true);
		}
		// Second block for the same key as above. Its parameters differ from the first block's, so
		// the two groups do not override each other.
		if (Input.GetKey((KeyCode)(-61)))
		{
			this.polarbear.SetBool("Client", false);
			this.polarbear.SetBool("showTargetQuickKeys", false);
		}
		if (Input.GetKey((KeyCode)87))
		{
			this.polarbear.SetBool("", true);
			this.polarbear.SetBool("SpellBackground", true);
		}
		if (Input.GetKey(KeyCode.F))
		{
			this.polarbear.SetBool("VS_RGBATextureMask", true);
			this.polarbear.SetBool("Z", false);
			this.polarbear.SetBool("_Color", true);
		}
		if (Input.GetKey(KeyCode.Underscore))
		{
			this.polarbear.SetBool("musicVolume2", true);
			this.polarbear.SetBool("Prefab root have not script \"PrefabSettings\"", true);
		}
		if (Input.GetKey((KeyCode)(-120)))
		{
			this.polarbear.SetBool("TranslateButton", true);
			this.polarbear.SetBool("Grayscale Density Texture Mask", true);
			this.polarbear.SetBool("_GS_GBuffer1Copy", true);
			this.polarbear.SetBool("login.example", false);
		}
		if (Input.GetKey(KeyCode.W))
		{
			this.polarbear.SetBool("anal", false);
			this.polarbear.SetBool("Something goes wrong, restored previous version! Try to reopen the launcher!", true);
		}
		if (Input.GetKey("RenderType"))
		{
			this.polarbear.SetBool("The delta file uses a newer file format than this program can handle.", true);
			this.polarbear.SetBool("_Intensity", false);
			this.polarbear.SetBool("Nature/Tree Creator Leaves Fast", false);
			this.polarbear.SetBool("_History2LumaTex", true);
		}
		if (Input.GetKey("Skipping version file..."))
		{
			this.polarbear.SetBool("GetHash(path) argument can't be null", false);
			this.polarbear.SetBool("PrimaryCausticsProjector", false);
			this.polarbear.SetBool("EraseShader shader not supported on this platform.", false);
			this.polarbear.SetBool("High", true);
		}
		if (Input.GetKey(" "))
		{
			this.polarbear.SetBool("", false);
			this.polarbear.SetBool("Label", true);
			this.polarbear.SetBool("Pose", false);
			// Like the starts in Update, this is repeated for every frame the key is held, so the
			// instances pile up rather than restart.
			base.StartCoroutine("dlck");
		}
		if (Input.GetKey("right"))
		{
			this.polarbear.SetBool("CobbleStoneDirt_Smoothed", true);
			this.polarbear.SetBool("RenderType", false);
			this.polarbear.SetBool("Main Camera", false);
			base.StartCoroutine("Not sure what button does what? Look at the controls window in the settings.");
		}
		if (Input.GetKey(KeyCode.Clear))
		{
			this.polarbear.SetBool(" -> ", false);
			this.polarbear.SetBool("CharDB", false);
			this.polarbear.SetBool("", true);
			this.polarbear.SetBool("_ColorMapGlobal", true);
			this.polarbear.SetBool("Jump", false);
		}
		if (Input.GetKey((KeyCode)(-29)))
		{
			this.polarbear.SetBool("HighlightingSystem : Image effects is not supported on this platform!", true);
			this.polarbear.SetBool(" for object ", false);
			base.StartCoroutine("ColliderStreamerManager");
		}
		if (Input.GetKey((KeyCode)(-171)))
		{
			this.polarbear.SetBool("right", false);
			this.polarbear.SetBool(" ", false);
			base.StartCoroutine("GlobalSnow/EraseShader");
		}
		if (Input.GetKey((KeyCode)(-49)))
		{
			this.polarbear.SetBool(" ", true);
			this.polarbear.SetBool("(disabled)", true);
			base.StartCoroutine("TERRAIN_WetRefraction0123");
		}
		// Last check of the frame. Its writes override any earlier same-named write in this frame.
		if (Input.GetKey(KeyCode.T))
		{
			this.polarbear.SetBool("Ratio", false);
			this.polarbear.SetBool("+", false);
			base.StartCoroutine("_RimlightStrength");
		}
	}

	/// <summary>
	/// Waits 780 seconds of scaled game time, which is 13 minutes at a timeScale of 1, then sets
	/// one parameter and clears another. WaitForSeconds follows Time.timeScale: at 0.5 the wait
	/// takes 1560 real seconds, and at 0 it never ends. Disabling or destroying the object stops
	/// the wait before the writes.
	/// </summary>
	private IEnumerator WalkRoutine()
	{
		yield return new WaitForSeconds(780f);
		this.polarbear.SetBool("SetupStartDelay", true);
		this.polarbear.SetBool("Target4", false);
		// Ends the enumerator after the two writes, so each started instance writes them exactly
		// once.
		yield break;
	}

	/// <summary>
	/// Same pattern as WalkRoutine with a 952-second scaled wait, about 15.9 minutes at a timeScale
	/// of 1, followed by one clear and one set on the Animator.
	/// </summary>
	private IEnumerator walkright()
	{
		yield return new WaitForSeconds(952f);
		this.polarbear.SetBool("AwesomeTechnologies/TouchReact/RenderTouchBufferInstanced", false);
		this.polarbear.SetBool("_ChromaticAberration_Spectrum", true);
		yield break;
	}

	/// <summary>
	/// Shared by every method above and dereferenced on each call, so it must be assigned, for
	/// example in the Inspector since it is a public serialized field, before the first Update that
	/// finds a key held.
	/// </summary>
	public Animator polarbear;
}
