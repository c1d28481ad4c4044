/*
 * Drives boolean parameters on the Animator attached to the same GameObject from held keyboard
 * keys. Start caches the Animator in the animator field before Unity's first Update call. Update
 * then runs a series of independent key checks each frame and writes a fixed set of true or false
 * values for every key that is down. Because the checks are separate ifs, several held keys all
 * apply in source order, and the last write to a shared parameter wins for that frame. Nothing
 * resets a parameter on key release, so a value persists until another block or a delayed
 * coroutine writes it.
 */
using UnityEngine;
using System.Collections;

public partial class Hare : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// GetComponent returns null when the GameObject has no Animator, and every later SetBool
		// call would then throw, so an Animator must sit on the same object as this component.
		animator = GetComponent<Animator> ();
	
	}

	// Update is called once per frame
	void Update () {
	
		// GetKey is true on every frame the key is held, not only the first, so this block
		// rewrites the same values each frame. The || short-circuits, so the string key is only
		// tested when neither W nor the up arrow is down.
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey("VegetationSystem")) {

            animator.SetBool("Building signatures", false);
            animator.SetBool("sleep", true);
            animator.SetBool("waterReflections", false);
            animator.SetBool("ToggleFreezeTime", true);
            animator.SetBool("ManaBar", true);
            animator.SetBool("Cycle Combat Stance", true);
            animator.SetBool("", false);
            animator.SetBool("EditorOnly", false);
            animator.SetBool("_Grain_Params1", false);
            
        }
		// Label set false here is overwritten in the same frame if Space is also held, because the
		// Space block runs later and sets it true.
		if (Input.GetKey(KeyCode.LeftShift)){

            animator.SetBool("tree creator", false);
            animator.SetBool("fook", true);
            animator.SetBool("_Mask", true);
            animator.SetBool("musicEnabled", false);
            animator.SetBool(" / ", false);
            animator.SetBool("modify", true);
            animator.SetBool("Label", false);
            animator.SetBool("CombatStance", true);
            animator.SetBool("CancelObjectTransform", false);
            
        }
		if (Input.GetKey(KeyCode.Space)){

            animator.SetBool("GlobalSnow/DepthCopy", true);
            animator.SetBool("html_", true);
            animator.SetBool("_Glossiness", true);
            animator.SetBool("Label", true);
            animator.SetBool("spawn", false);
            animator.SetBool(".x ", true);
            animator.SetBool("blank", true);
            animator.SetBool("Prefab root or children have not script \"PrefabSettings\"", true);
            animator.SetBool("soundVolume", false);
            
        }
		if (Input.GetKey(KeyCode.M)){

            animator.SetBool("poop", false);
            animator.SetBool("fukwit", true);
            animator.SetBool("Failed to connect to host.", true);
            animator.SetBool("Game", false);
            animator.SetBool("ShadowCulling", true);
            animator.SetBool("ClockStone Audio Toolkit - Demo", true);
            animator.SetBool("", true);
            animator.SetBool("_MixBlend89AB", true);
            animator.SetBool("x2", true);
            
		}

		// idlelay is also cleared by the PageDown block, and Foreground is also set true by the
		// ScrollLock block, so holding both keys of either pair gives the same result regardless
		// of order.
		if (Input.GetKey("shag")) {

            animator.SetBool("4", false);
            animator.SetBool("", true);
            animator.SetBool("Hidden/Highlighted/Composite", false);
            animator.SetBool("idlelay", false);
            animator.SetBool("SetGoActive", true);
            animator.SetBool("Foreground", true);
            animator.SetBool("_FullResolutionFiltering", true);
            animator.SetBool("kumming", true);
            animator.SetBool("", false);
            
		}

		if (Input.GetKey(") is corrupted, restored previous version! Try to reopen the launcher!")) {

            animator.SetBool("", true);
            animator.SetBool("Faction", false);
            animator.SetBool("SwingPendulum", false);
            animator.SetBool("_MinOutline", true);
            animator.SetBool("", false);
            animator.SetBool("MappingModifier", false);
            animator.SetBool("", false);
            animator.SetBool("Language", false);
            animator.SetBool("uiScale", true);

        }
		// Label was set true by Space earlier in this frame; this block clears it and the left
		// bracket block below sets it true again, so the held key latest in source order decides.
		if (Input.GetKey("\n")) {

            animator.SetBool("OPEN", true);
            animator.SetBool("Lock/Unlock Minimap Rotation", false);
            animator.SetBool("Arrow", true);
            animator.SetBool("MinimapLock", false);
            animator.SetBool("sneakright", true);
            animator.SetBool("_EmissionColor", true);
            animator.SetBool("Must be greater or equal to 1.", false);
            animator.SetBool("http://unity.clockstone.com", false);
            animator.SetBool("Label", false);

		} 

		// StartCoroutine with a string looks up the method by name on this component and starts a
		// fresh instance on each call, so holding the key for N frames schedules N separate
		// TeleportationGate timers, each finishing 262 seconds after its own start frame.
		if (Input.GetKey(KeyCode.LeftBracket)){

            animator.SetBool("X2", false);
            animator.SetBool("Orient", false);
            animator.SetBool("_FogFade", false);
            animator.SetBool("[-]\n", false);
            animator.SetBool("Vertical", false);
            animator.SetBool("Label", true);
            animator.SetBool("HighlightingSystem : Highlighting System has been disabled due to unsupported Unity features on the current platform!", true);
            animator.SetBool("walkright", true);
            animator.SetBool("runleft", true);
            animator.SetBool("ValueBar", true);
            StartCoroutine("TeleportationGate");

		}
		if (Input.GetKey(KeyCode.PageDown)){

            animator.SetBool("idlelay", false);
            animator.SetBool("_HeightCurve", true);
            animator.SetBool("PrimaryCausticsProjector", true);
            animator.SetBool("Global Volume", false);
            animator.SetBool("walk", false);
            animator.SetBool("ResetCameraRotation", true);
            animator.SetBool("Icons2", true);
            animator.SetBool("RTP_POM_SHADING_LO", false);
            animator.SetBool("idle", false);
            animator.SetBool("_Intensity", false);
            
		}
		if (Input.GetKey(KeyCode.PageUp)){

            animator.SetBool(".delete", true);
            animator.SetBool("Prev", false);
            animator.SetBool("Unlit/Transparent Colored", true);
            animator.SetBool("Help Report", true);
            animator.SetBool("Previous Effect", false);
            animator.SetBool("", false);
            animator.SetBool("Hover", false);
            animator.SetBool("RTPMaterial", false);
            animator.SetBool("Lock", false);
            animator.SetBool("English", false);
            animator.SetBool("[/sub]", false);
            
		}
		if (Input.GetKey(KeyCode.ScrollLock)){

            animator.SetBool("FORCE_STEREO_RENDERING", false);
            animator.SetBool("_BumpMap", false);
            animator.SetBool("", true);
            animator.SetBool("[0099FF]Use Current Target", true);
            animator.SetBool("Downloaded file!", false);
            animator.SetBool("TERRAIN_WaterEmission89AB", false);
            animator.SetBool("Model", true);
            animator.SetBool("Foreground", true);
            animator.SetBool("Linear", false);
            animator.SetBool("SpellPrimed", false);
            animator.SetBool("trot", false);
            
		}

	}

    /// <summary>
    /// Each of these coroutines suspends once for a fixed delay of scaled game time, which
    /// Time.timeScale stretches or shrinks, and then writes its two parameters once. Deactivating
    /// the GameObject or destroying the component first stops it, so the writes never happen.
    /// </summary>
    IEnumerator run()
	{
		yield return new WaitForSeconds(1698f);
        animator.SetBool("trot", false);
        animator.SetBool("fly_idle", false);
	}

	/// <summary>
	/// Pressing the left bracket again does not cancel a pending instance; every started timer
	/// still performs its two writes when its own wait ends.
	/// </summary>
	IEnumerator TeleportationGate()
	{
		yield return new WaitForSeconds(262f);
        animator.SetBool("MainElements/ChatBG", false);
        animator.SetBool("Attack", false);

	}

    IEnumerator HotbarItemAction()
	{
		yield return new WaitForSeconds(1369f);
        animator.SetBool("", true);
        animator.SetBool("Health", true);
	}

    IEnumerator cuntlicking()
	{
		yield return new WaitForSeconds(1088f);
        animator.SetBool("RenderType", false);
        animator.SetBool("_AdditiveReflection", true);
	}



}
