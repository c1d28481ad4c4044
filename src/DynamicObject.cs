/*
 * Holds the client-side state of one networked world object and turns server data and mouse input
 * into visuals, sound and server requests. Initialize fills the property store, colours and bounds
 * from the spawn messages, then places the object through SetPosition, which raycasts to find the
 * surface under it. BaseColor, HueIndex, Cloaked and the override colour all feed
 * RefreshShaderProperties, which writes per-material property blocks. Mouse events drive the
 * delayed tooltip, the Highlighter glow and click or double-click handling, which send drop, use,
 * context-menu or script commands. FMOD instances and spawned effects are tracked per object and
 * released on destroy or pooling.
 */
using System;
using UnityEngine;
using System.Linq;
using CoreUtil.ShardEngineMath;
using System.Collections;
using System.Collections.Generic;
using HighlightingSystem;

// Basic object class that our "client objects" derive from to act as data containment and serve as
// target objects for mice and such..
public class DynamicObject : MonoBehaviour
{

	/// <summary>
	/// Server identifier of this object; it is built into tooltip keys, script commands and drop or
	/// context-menu requests.
	/// </summary>
	[HideInInspector]
	public ulong ObjectId = 0;
	/// <summary>
	/// Identifier of the holding object, or 0 when the object sits at top level in the world; many
	/// branches below split on this zero test.
	/// </summary>
	[HideInInspector]
	public ulong ContainerId = 0;
	/// <summary>
	/// When set, colour refreshes and effects are routed to the mobile whose id is ContainerId.
	/// </summary>
	[HideInInspector]
	public bool IsEquipped = false;
	[HideInInspector]
	public bool IsMouseOver = false;
	/// <summary>
	/// Filled by Initialize from a child named ObjectBounds, even though that child is then
	/// deactivated.
	/// </summary>
	[HideInInspector]
	public BoxCollider ObjectBounds = null;
	[HideInInspector]
	public bool PendingDestroy = false;
    /// <summary>
    /// Marks that walkSurface has been computed; HasWalkableSurface scans children only once and
    /// then returns the cached answer.
    /// </summary>
    private bool walkSurfaceInit = false;
    private bool walkSurface = false;
	private bool interiorInit = false;
	private bool interior = false;

	/// <summary>
	/// True once SetPosition has placed the object over a surface the raycast actually hit; cleared
	/// whenever the position or the surface under it changes.
	/// </summary>
	[SerializeField]
	protected bool IsLocated = false;

	protected Vector3 WorldPosition;

    /// <summary>
    /// Counts placement passes since the last position change; SetPosition stops raycasting once it
    /// exceeds 10.
    /// </summary>
    private int idleCount = 0;
    /// <summary>
    /// Surface transform the last placement raycast hit, or null when it hit nothing.
    /// </summary>
    private Transform LocatedTransform;
    /// <summary>
    /// Time of the last single click; with usedDoubleClick it decides whether the next click counts
    /// as the second half of a double-click.
    /// </summary>
    private float lastClickTime;
    private bool usedDoubleClick = false;

	/// <summary>
	/// Hue passed to shaders as _Hue; 0 leaves materials on their own shaders instead of switching
	/// them to the hue shader.
	/// </summary>
	protected int HueTableIndex = 0;
	protected bool OverrideColorActive = false;
	protected bool OverrideGlowFlashing = false;
	protected bool OverrideGlowActive = false;
	protected bool IsTargetted = false;
    protected string DisplayNameValue = "";
    protected OverheadPanel HeadPanel = null;
    /// <summary>
    /// When true, materials in shaderMatches are switched to the cloaked shader and tint alpha
    /// drops to 0.4, unless the client object sets doNotTransparent.
    /// </summary>
    protected bool CloakActive = false;
    protected CoreUtil.ShardEngineMath.Vec3 ClientPosition;
	protected Coroutine TooltipCoroutine;
	protected ClientObject ClientObjectRef;
	/// <summary>
	/// Stays 0 until Start assigns one from the shared counter; PickerColor is derived from it.
	/// </summary>
	protected uint RuntimeId = 0;
	/// <summary>
	/// Renderers under this object, built in Awake and rebuilt after ChangeAppearance; entries for
	/// destroyed renderers are pruned before each shader refresh.
	/// </summary>
	private List<Renderer> rendererCache;
	/// <summary>
	/// Only materials whose shader name is in this list are swapped to the cloaked or hue shader;
	/// other materials keep their shader and only get property-block values.
	/// </summary>
	private string[] shaderMatches = new string[]{ 
		"Mobile/Diffuse"
		, "Legacy Shaders/Diffuse"
		, "Legacy Shaders/Specular"
		, "Legacy Shaders/Transparent/Diffuse"
		, "Legacy Shaders/Transparent/Cutout/Diffuse"
		, "Custom/Diffuse-Hue"
		, "Standard"
		};
    /// <summary>
    /// Seconds within which a second click counts as a double-click.
    /// </summary>
    private float doubleClickLimit = 0.5f;

	protected Color DefaultColor = Color.white;
	protected Color OverrideColor = Color.white;
	protected Color GlowColor = Color.white;
	/// <summary>
	/// Server-sent properties by name; numeric values are read back as double, so callers must
	/// unbox with the stored type.
	/// </summary>
	protected Dictionary<string, object> PropertyStore = new Dictionary<string, object>();
	/// <summary>
	/// Original shaders per renderer instance id, kept while cloaked so they can be put back; an
	/// entry exists only between cloaking and the next uncloaked refresh.
	/// </summary>
	protected Dictionary<int, Shader[]> ShaderBackup = new Dictionary<int, Shader[]>();
	/// <summary>
	/// Effect transforms spawned by PlayEffect; entries turn null once Unity destroys their
	/// objects, and StopEffect prunes those first.
	/// </summary>
	protected List<Transform> ActiveEffects = new List<Transform>();
	protected bool IsActive = true;
	/// <summary>
	/// FMOD instances this object started and has not yet released; they are stopped and released
	/// on destroy, pooling, StopSound or ReleaseStoppedEvents.
	/// </summary>
	private List<FMOD.Studio.EventInstance> fmodEventInstances = new List<FMOD.Studio.EventInstance>();

	/// <summary>
	/// Shared by all instances so each started object gets a distinct RuntimeId, starting at 1; 0
	/// stays free for objects that never ran Start.
	/// </summary>
	private static uint pickingColorNumberCounter = 1;


	///////////////////////// Game object methods /////////////////////////

	// Use this for initialization
	protected virtual void Awake()
	{
		// Recreate cached renderer list - used temporarily to control visibility
		RefreshRendererCache();
	}


	/// <summary>
	/// Gives the object its picking identity: the counter is post-incremented, so the first object
	/// started takes 1 and the next 2, and the matching PickerColor is pushed to MouseObjectPicker
	/// for this GameObject.
	/// </summary>
	protected virtual void Start()
	{
		// A disabled component keeps RuntimeId 0 and gets no picker colour.
		if (!this.enabled)
		{
			return;
		}

		// Assign us a unique color in the picking color list
		RuntimeId = pickingColorNumberCounter++;

		// Set our picking color to the server picking color.
		MouseObjectPicker.SetObjectPickerColor(this.gameObject, PickerColor);
	}


	/// <summary>
	/// Skips scene bookkeeping while the whole scene is being torn down, but still stops and
	/// releases its FMOD instances.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (!ApplicationController.IsExitingScene)
		{
			// Release our overhead panel
			ReleaseOverheadPanel();

			// If we were top level walkable surface, update surface heights.
			if (ClientObjectManager.Instance && this.HasWalkableSurface())
			{
				// Walkable objects set the surface heights other objects sit on, so the manager
				// recomputes them once this one is gone.
				ClientObjectManager.Instance.UpdateSurfacePositions();
			}

			// Clears the input target so it does not keep pointing at a destroyed object.
			if (ApplicationController.Instance && ApplicationController.Instance.InputController && ApplicationController.Instance.InputController.CurrentTarget == this)
			{
				ApplicationController.Instance.InputController.SetCurrentTarget(null);
			}
		}

		// Walks backwards so RemoveAt does not shift entries still to be visited; ALLOWFADEOUT
		// lets each event fade out, and release frees the instance once it stops.
		for (int i = this.fmodEventInstances.Count - 1; i >= 0; i--)
		{
			FMOD.Studio.EventInstance evt = this.fmodEventInstances[i];

			evt.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			evt.release();
			this.fmodEventInstances.RemoveAt(i);
		}
	}

	///////////////////////// Overhead panel methods /////////////////////////

	// See if we have a special msg anchor
	public virtual Transform OverheadAnchor
	{
		// Looks only among direct children; returns null when there is no OverheadAnchor child,
		// and that null is passed on to CreateOverheadPanel.
		get { return this.transform.Find("OverheadAnchor");  }
	}


	///////////////////////// Properties methods /////////////////////////

	public virtual string GetTooltip()
	{
		// Builds up to three sections and trims trailing newlines. Example: Capacity 20, NumItems
		// 3, TooltipString "Sturdy", Weight 5 gives "Contains: 3 / 20 Items\nSturdy\n\nWeight: 5";
		// a Weight of -1 drops the weight line and a Capacity of 0 drops the contents line.
		string result = "";
		if (PropertyStore.ContainsKey("Capacity") && GetObjectProperty<double>("Capacity") != 0 &&
		    PropertyStore.ContainsKey("NumItems"))
		{
			// Counts are stored as double and truncated to int for display, so 2.9 shows as 2.
			result = result + "Contains: " + (int)GetObjectProperty<double>("NumItems") + " / " + (int)GetObjectProperty<double>("Capacity") + " Items\n";
		}
		if (PropertyStore.ContainsKey("TooltipString") && (string)PropertyStore["TooltipString"] != "")
		{
			result = result + GetObjectProperty<string>("TooltipString") + "\n";
		}
		// -1 marks an object without a weight; an absent Weight property is skipped by the
		// ContainsKey check.
		if (PropertyStore.ContainsKey("Weight") && GetObjectProperty<double>("Weight") != -1)
		{
			result = result + "\nWeight: " + ((int)GetObjectProperty<double>("Weight")).ToString() + "\n";
		}
		result = result.TrimEnd(new char[] { '\n', '\r' });
		return result;
	}

	/// <summary>
	/// The setter replaces the whole store by reference; Initialize uses it to install the
	/// converted server settings.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, object> ObjectProperties
	{
		get
		{
			return PropertyStore;
		}
		set
		{
			PropertyStore = value;
		}
	}


	public virtual double Weight
	{
		// Reads 0, not -1, when the property is missing, so such objects count as having a weight
		// for highlighting and pick-up hints.
		get { return GetObjectProperty<double>("Weight"); }
	}


	public void ClearOverrideGlow()
	{
		OverrideGlowActive = false;
		UpdateGlow();
	}

	///////////////////////// Property setters

	public virtual void OnObjectPropertyChanged(string propName, object value)
	{
		// Applied here as well as in Initialize, so a later change of the audio override redirects
		// identifier-based sounds at once.
		if (propName == "AudioIdentifierOverride")
		{
			ClientObjectRef.FMODAudioPath = (string)value;
		}

		// Broadcasts the change to every component on this GameObject that defines
		// NotifyObjectPropertyChanged, with name and value packed in an object array;
		// DontRequireReceiver avoids an error when none does.
		gameObject.SendMessage("NotifyObjectPropertyChanged", new object[] { propName, value }, SendMessageOptions.DontRequireReceiver);
	}


	public void ReleaseOverheadPanel()
	{
		if (HeadPanel != null)
		{
			// Nulls the field after destroying so InitOverheadPanel can create a fresh panel
			// later.
			ObjectDestroyUtil.Destroy(HeadPanel.gameObject);
			HeadPanel = null;
		}
	}


	protected void InitOverheadPanel()
	{
		// Creates at most one panel; repeated calls reuse it.
		if (HeadPanel == null)
		{
			HeadPanel = OverheadPanel.CreateOverheadPanel(this, OverheadAnchor);
		}
	}


    ///////////////////////// Coroutine methods /////////////////////////


    private IEnumerator _WaitForSecondsThenStop(float t, string clipName)
	{
		// Started by PlaySoundAtLoc for a limited loop; stops the event by its full path after t
		// seconds, since UseAudioLibPath is false.
		yield return new WaitForSeconds(t);
		StopSound(clipName, false, 0);
	}


	///////////////////////// utility methods /////////////////////////


	public virtual void HandleClick()
	{
		// A pending server target request consumes the click before anything else; only the two
		// Server*Obj request kinds are answered here, while DoClickAction answers any kind.
		if (InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerAnyObj ||
		    InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerDynObj)
		{
			InputController.Instance.HandleTargetResponse(ClientObjectRef);
			return;
		}

		// If we are dropping an object, handle that separately...
		DynamicObject droppedObject = ClientObjectManager.Instance.GetCarriedObject();
		// While an object is being carried, clicking this one asks the server to drop the carried
		// object with this object's id as destination, at a zero position.
		if (droppedObject != null)
		{
			ApplicationController.Instance.GameClient.SendRequestDrop(droppedObject.ObjectId, Vector3.zero, ObjectId, false);
			return;
		}

		// Double-click trace: a click at 10.0 runs the single action and stores 10.0; a click at
		// 10.3 is within 0.5 s, so the double action runs and usedDoubleClick blocks a third; a
		// click at 10.45 is then a fresh single click.
		if (CanDoubleClick())
		{
			// Mark this action as being the second of a double-click
			usedDoubleClick = true;
			DoDoubleClickAction();
		}
		else
		{
			usedDoubleClick = false;
			lastClickTime = Time.time;
			// The flag handed to DoClickAction is read from the left Alt key.
			bool shiftKeyDown = Input.GetKey(KeyCode.LeftAlt);
			DoClickAction(shiftKeyDown);
		}
	}


	/// <summary>
	/// True when any direct child is on the portal layer; the scan runs once and is cached, so
	/// children added later are not seen.
	/// </summary>
	public virtual bool HasInterior()
	{
		// Have we been init yet?
		if (!interiorInit)
		{
			foreach (Transform child in transform)
			{
				if (child.gameObject.layer == PositionConverter.PortalLayer)
				{
					interior = true;
					break;
				}
			}
			this.interiorInit = true;
		}

		return interior;
	}


	///////////////////////// DynamicObject methods /////////////////////////

	public string GetEquipSlot()
	{
		return GetObjectProperty<string>("EquipSlot");
	}

	public void SetObjectProperty(string propName, object value)
	{
		PropertyStore[propName] = value;
	}


	/// <summary>
	/// Objects whose client object is a placement surface report false, without caching. Otherwise
	/// a direct child on the ground layer, or a grandchild on it under a child whose name starts
	/// with "++", marks the object walkable; the answer is cached after the first scan.
	/// </summary>
	public virtual bool HasWalkableSurface()
	{
        // Don't double-process
        if (ClientObjectRef.PlacementSurface)
        {
            return false;
        }
        
		// Have we been init yet?
		if (!walkSurfaceInit)
		{
			foreach (Transform child in transform)
			{
				if (child.gameObject.layer == PositionConverter.GroundLayer)
				{
					walkSurface = true;
					break;
				}
                else if (child.name.StartsWith("++"))
                {
                    // Only one level under a "++" child is searched; the break below ends this
                    // inner loop, and the outer loop keeps scanning the remaining children.
                    foreach (Transform gchild in child)
                    {
                        if (gchild.gameObject.layer == PositionConverter.GroundLayer)
                        {
                            walkSurface = true;
                            break;
                        }
                    }
                }
			}
			this.walkSurfaceInit = true;
		}

		return walkSurface;
	}


	///////////////////////// Utility methods /////////////////////////

	protected void ProcessChildMaterials(IEnumerable<Renderer> rendererCache, Color shaderOverrideColor, Color shaderOverridePickerColor, int Hue, bool doNotProcess)
	{
        // When the client object blocks hue changes nothing is touched, not even the picker
        // colour.
        if (ClientObjectProxy.PreventHueChange)
        {
            return;
        }
        
		// If the color override has an alpha channel, we sub an 'onlytransparent' shader that
		// goes behind the normal object.
		bool doCloak = doNotProcess || shaderOverrideColor.a < 1.0f;

		// doCloak is set when the caller asks for it or the override colour is translucent; in
		// that mode listed shaders are swapped for the cloaked shader and hue handling is skipped.
		foreach (Renderer thisRenderer in rendererCache)
		{
			// Minimap building renderers are left entirely alone.
			if (thisRenderer.gameObject.layer == PositionConverter.MiniMapBuildingsLayer)
			{
				continue;
			}

			// Backup cases per renderer: on first cloak an empty array sized to the material count
			// is stored and filled below; when uncloaking with a backup present the originals are
			// restored and the backup dropped afterwards; cloaking again with a backup already
			// present leaves shaders as they are.
			bool cachedShaders = false;
			Shader[] originalShaderCache = null;
			if (doCloak && !ShaderBackup.ContainsKey(thisRenderer.GetInstanceID()))
			{
				originalShaderCache = new Shader[thisRenderer.materials.Length];
				ShaderBackup[thisRenderer.GetInstanceID()] = originalShaderCache;
				cachedShaders = true;
			}
			else if (!doCloak && ShaderBackup.ContainsKey(thisRenderer.GetInstanceID()))
			{
				originalShaderCache = ShaderBackup[thisRenderer.GetInstanceID()];
				cachedShaders = true;
			}

			// A HueSettings component can opt the whole renderer out of colour and hue, or single
			// materials out of _Color by index.
			var hueSettings = thisRenderer.GetComponent<HueSettings>();
			bool skipColoring = hueSettings != null && hueSettings.DoNotColor;

			// Loop over all materials on this renderer and apply the overrides to each one
			int curMatIndex = 0;
			// Shader swaps here are made on shared materials, so they reach every renderer using
			// the same material, while colour, hue and picker values go through per-renderer,
			// per-slot property blocks.
			foreach (Material curShaderMat in thisRenderer.sharedMaterials)
			{
				MaterialPropertyBlock currentPropertyBlock = new MaterialPropertyBlock();
				Material curMaterial = curShaderMat;

				if (cachedShaders)
				{
					if (doCloak && shaderMatches.Contains(curMaterial.shader.name))
					{
						originalShaderCache[curMatIndex] = curMaterial.shader;
						curMaterial.shader = ClientObjectRef.CloakedShader;
					}
					else if (!doCloak && originalShaderCache[curMatIndex] != null)
					{
						curMaterial.shader = originalShaderCache[curMatIndex];
					}
				}
				// Starting from the existing block keeps values already set on this material slot.
				thisRenderer.GetPropertyBlock(currentPropertyBlock, curMatIndex);

				if (!skipColoring)
				{
					// If this material does not allow coloring then skip it..
					if (!(hueSettings != null && hueSettings.DoNotColorMaterials != null &&
					      hueSettings.DoNotColorMaterials.Length > curMatIndex && hueSettings.DoNotColorMaterials[curMatIndex]))
					{
						if (curMaterial != null)
						{
							currentPropertyBlock.SetColor("_Color", shaderOverrideColor);
						}
					}
					if (!doCloak)
					{
						// A non-zero hue moves a listed shader to the hue shader and binds the hue
						// table; a material already on Custom/Diffuse-Hue only gets its table set.
						// Hue 0 writes _Hue 0 without changing shaders.
						if (Hue != 0 && curMaterial != null && curMaterial.shader.name != "Custom/Diffuse-Hue" &&
						    shaderMatches.Contains(curMaterial.shader.name))
						{
							curMaterial.shader = PositionConverter.HueShader;
							currentPropertyBlock.SetTexture("_HueTable", PositionConverter.HueTexture);
						}
						else if (curMaterial != null && curMaterial.shader.name == "Custom/Diffuse-Hue")
						{
							curMaterial.SetTexture("_HueTable", PositionConverter.HueTexture);
						}
						if (curMaterial != null)
						{
							currentPropertyBlock.SetInt("_Hue", Hue);
						}
					}
				}

				// The picker colour is written even when colouring is skipped, so every material
				// stays pickable by MouseObjectPicker.
				currentPropertyBlock.SetColor("_PickerColor", shaderOverridePickerColor);
				thisRenderer.SetPropertyBlock(currentPropertyBlock, curMatIndex);

				curMatIndex++;
			}

			// Dropping the backup after restoring lets the next cloak take a fresh snapshot.
			if (cachedShaders && !doCloak)
			{
				ShaderBackup.Remove(thisRenderer.GetInstanceID());
			}
		}
	}


	/// <summary>
	/// Missing names give default(T): 0, false or null. A present value is unboxed, so the stored
	/// type must match T exactly; a double read as int throws InvalidCastException.
	/// </summary>
	public T GetObjectProperty<T>(string propName)
	{
		if (!PropertyStore.ContainsKey(propName))
		{
			return default(T);
		}
		return (T)PropertyStore[propName];
	}

	public bool CanDoubleClick()
	{
		// True only if the previous click was a single click less than doubleClickLimit seconds
		// ago.
		return !usedDoubleClick && Time.time - lastClickTime < doubleClickLimit;
	}


	///////////////////////// Handler methods /////////////////////////

	public Color PickerColor
	{
		// Recomputed on each read from RuntimeId, so it only identifies the object after Start.
		get { return PositionConverter.ConvertToColor(RuntimeId); }
	}


	// Set the layer for us and all of our children recursively.  
	public void SetLayerRecursively(int newLayer)
	{
		// The filter rejects objects on the ground, portal, player or mouse-only layers, so walk
		// surfaces, portals and mouse-only colliders keep their layers.
		PositionConverter.SetLayerRecursively(gameObject, newLayer,
			(GameObject gameObject) => !(gameObject.layer == PositionConverter.GroundLayer || gameObject.layer == PositionConverter.PortalLayer || gameObject.layer == PositionConverter.PlayerLayer || gameObject.layer == PositionConverter.MouseOnlyLayer));
	}


	// Set the layer for us, but only for the renderers recursively.  
	public void SetRendererLayerRecursively(int newLayer)
	{
		PositionConverter.SetLayerRecursively(gameObject, newLayer, RendererFilterFunc);
	}


	public bool RendererFilterFunc(GameObject gameObject)
	{
		// Accepts only objects that carry a Renderer and are not on the player, particles or UI
		// layers.
		return gameObject.GetComponent<Renderer>() != null && gameObject.layer != PositionConverter.PlayerLayer && gameObject.layer != PositionConverter.ParticlesLayer && gameObject.layer != PositionConverter.UILayer;
	}


	/// <summary>
	/// Stop this object from playing a sound. (Objects can play multiple sounds, so ClipName must match the path used to play the sound)
	/// </summary>
	/// <param name="SoundID"></param>
	public void StopSound(string SoundID, bool UseAudioLibPath, float FadeTime)
	{
		// Resolves the path the same way as UpdateSound, then stops and releases the first tracked
		// instance with that path; other instances of the same event keep playing.
		FMOD.Studio.EventDescription eventDescription;
		string soundPath = UseAudioLibPath ? ClientObjectRef.FMODAudioPath + "_" + SoundID.ToLower() : SoundID;
		if (FMODUnity.RuntimeManager.StudioSystem.getEvent(soundPath, out eventDescription) == FMOD.RESULT.OK)
		{
			foreach (FMOD.Studio.EventInstance evt in this.fmodEventInstances)
			{
				evt.getDescription(out eventDescription);

				string path;
				eventDescription.getPath(out path);
				if (path == soundPath)
				{
					// Removing from the list inside foreach only works because the method returns
					// before the enumerator advances.
					this.fmodEventInstances.Remove(evt);
					FMODUnity.RuntimeManager.DetachInstanceFromGameObject(evt);
					evt.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					evt.release();
					return;
				}
			}
		}
	}

	/// <summary>
	/// If an instance of the resolved event is already tracked, only its parameters are updated;
	/// otherwise a new one plays through PlaySoundAtLoc. Unknown paths do nothing. Example:
	/// FMODAudioPath "P" and SoundID "Open" with UseAudioLibPath give "P_open".
	/// </summary>
	public void UpdateSound(string SoundID, bool UseAudioLibPath, float ConstantLoopLimit = 0, string Attenuation = "", bool forceSourceAsPlayer = false,
	                        Dictionary<string, float> fmodParameters = null)
	{
		FMOD.Studio.EventDescription eventDescription;

		string soundPath = UseAudioLibPath ? ClientObjectRef.FMODAudioPath + "_" + SoundID.ToLower() : SoundID;
		string soundPathTmpPath;
		if (FMODUnity.RuntimeManager.StudioSystem.getEvent(soundPath, out eventDescription) == FMOD.RESULT.OK)
		{
			foreach (FMOD.Studio.EventInstance evt in this.fmodEventInstances)
			{
				evt.getDescription(out eventDescription);
				eventDescription.getPath(out soundPathTmpPath);
				if (soundPathTmpPath != soundPath)
				{
					continue;
				}

				if (fmodParameters != null)
				{
					foreach (KeyValuePair<string, float> kvp in fmodParameters)
					{
						evt.setParameterByName(kvp.Key, kvp.Value);
					}
				}

				return;
			}

			this.PlaySoundAtLoc(soundPath, ConstantLoopLimit, Attenuation, forceSourceAsPlayer, fmodParameters);
		}
	}

	/// <summary>
	/// The tooltip appears after a delay via UpdateTooltipDelay, while the hover glow is applied at
	/// once.
	/// </summary>
	public virtual void HandleMouseEnter()
	{
		// Start the examine tooltip
		this.TooltipCoroutine = StartCoroutine(UpdateTooltipDelay());

		IsMouseOver = true;
		UpdateGlow();
	}

	protected IEnumerator UpdateTooltipDelay()
	{
		bool isMobile = this is MobileInstance;
		// Mobiles wait 1 s and other objects 0.5 s; the hover check afterwards drops the tooltip
		// if the mouse has already left.
		yield return new WaitForSeconds(isMobile ? 1.0f : 0.5f);
		if (this.IsMouseOver)
		{
			this.UpdateTooltip();
		}
	}

	public virtual void HandleMouseExit()
	{
		// Clears any shown tooltip and cancels a pending delayed one, so leaving early shows
		// nothing.
		Tooltip.ShowText("", "", null);
		if (this.TooltipCoroutine != null)
		{
			this.StopCoroutine(this.TooltipCoroutine);
			this.TooltipCoroutine = null;
		}

		IsMouseOver = false;
		UpdateGlow();
	}

	public virtual void UpdateGlow()
	{
		bool isTargetted = this.IsTargetted;
		bool isMobile = this is MobileInstance;
		string defaultInteraction = HasObjectProperty("DefaultInteraction") ? GetObjectProperty<string>("DefaultInteraction") : "Use";
		// Highlighting needs an interactive object that is a mobile, has a weight other than -1,
		// or defaults to Buy, Attack or Interact. Scenery with Weight -1 and default Use never
		// glows, while a missing Weight reads 0 and allows it.
		bool canHighlight = !this.IsNonInteractive && (isMobile || this.Weight != -1 || defaultInteraction == "Buy" || defaultInteraction == "Attack" || defaultInteraction == "Interact");

		// Check if we're no longer targeting or shouldn't display anything else
		if (!canHighlight || !(this.OverrideGlowActive || this.IsMouseOver || isTargetted))
		{
			// Remove any existing highlighter
			Highlighter oldHL = this.GetComponent<Highlighter>();
			// With nothing to show, the Highlighter component is removed rather than switched off.
			if (oldHL != null)
			{
				Destroy(oldHL);
			}

			return;
		}

		// Colour priority is override glow, then red for a target while in combat mode, then
		// white.
		Color color = this.HighlightColor;
		bool mustFlashOverride = this.OverrideGlowActive && this.OverrideGlowFlashing;
		Highlighter hl = this.GetComponent<Highlighter>();
		// A new Highlighter starts directly in the right mode; flashing fades between the colour
		// and its fully transparent copy.
		if (hl == null)
		{
			hl = gameObject.AddComponent<Highlighter>();
			if (mustFlashOverride)
			{
				hl.FlashingOn(color, new Color(color.r, color.g, color.b, 0.0f), 0.5f);
			}
			else
			{
				hl.ConstantOn(color, 0.25f);
			}
			return;
		}
		
		// For an existing Highlighter, switch mode only when the required mode differs, otherwise
		// update the colour only if it changed, so effects are not restarted needlessly.
		if (mustFlashOverride && !hl.FlashingActive)
		{
			hl.ConstantOffImmediate();
			hl.FlashingOn(color, new Color(color.r, color.g, color.b, 0.0f), 0.5f);
		}
		else if (!mustFlashOverride && hl.FlashingActive)
		{
			hl.FlashingOff();
			hl.ConstantOnImmediate(color);	
		}
		else if (mustFlashOverride && color != hl.HighlightColor)
		{
			hl.FlashingParams(color, new Color(color.r, color.g, color.b, 0.0f), 0.5f);
		}
		else if (color != hl.HighlightColor)
		{
			hl.ConstantParams(color);	
		}
	}


	public virtual void HandleMouseUp()
	{
		// NGUI reports the left mouse button as touch id -1 and the right as -2. Left click with
		// Alt under the default scheme opens the context menu, otherwise it is a normal click;
		// right click opens the menu only under the WASD scheme.
		if (UICamera.currentTouchID == -1)
		{
			if (InputController.Instance.CurControlScheme == InputController.ControlScheme.Default && Input.GetKey(KeyCode.LeftAlt))
			{
				HandleMouseAltClick();
			}
            else 
			{
				HandleClick();
			}
		}
		else if (UICamera.currentTouchID == -2)
		{
			if (InputController.Instance.CurControlScheme == InputController.ControlScheme.WASD)
			{
				HandleMouseAltClick();
			}
		}
	}


	public virtual void HandleMouseAltClick()
	{
		// Only the id is sent; the server builds the menu.
		ApplicationController.Instance.GameClient.SendRequestContextMenu(this.ObjectId);
	}


	///////////////////////// Utility methods /////////////////////////
	
	public virtual void SetPosition(CoreUtil.ShardEngineMath.Vec3 pos, bool forceUpdatePos = false)
	{
		// A new position, an unloaded streamer or a forced update restarts placement by clearing
		// IsLocated and idleCount.
		if (ClientPosition != pos || !Streamer.IsLoaded || forceUpdatePos)
		{
			IsLocated = false;
			idleCount = 0;
		}

		// Placement runs for at most 11 passes: each raycasts from the converted position and
		// re-places if the hit surface changed. If the raycast keeps missing, each pass reapplies
		// the position and increments idleCount, so after 11 misses raycasting stops until the
		// position changes or streaming reloads.
		if (idleCount <= 10)
		{
			Vector3 clientPos = PositionConverter.ConvertToClientPos(pos, false);

			// If we move across surfaces reset our counters
			RaycastHit rh = PositionConverter.GetRayCastHitFromPos(clientPos);
			if (LocatedTransform != rh.transform)
			{
				LocatedTransform = rh.transform;
				IsLocated = false;
			}

			// Once located on a hit surface, later calls with the same position only re-raycast
			// and do not move the object.
			if (!IsLocated)
			{
				ClientPosition = pos;
				WorldPosition = clientPos;
				if (LocatedTransform != null)
				{
					IsLocated = true;
				}
				else
				{
					IsLocated = false;
				}
				SetClientPosition(WorldPosition);
				idleCount++;
			}
		}

		// Walkable objects trigger a recompute of surface positions after every call, so objects
		// standing on them are re-placed.
		if (this.HasWalkableSurface())
		{
			ClientObjectManager.Instance.UpdateSurfacePositions();
		}
        
        // Keeps the transform editor in step when this object is selected there.
        if (ClientObjectTransformEditor.Instance && ClientObjectTransformEditor.Instance.SelectedObjects.Contains(gameObject))
        {
            ClientObjectTransformEditor.Instance.RefreshTransform();   
        }
	}
	
	
	/// <summary>
	/// Setting an unchanged value skips the shader refresh.
	/// </summary>
	[HideInInspector]
	public int HueIndex
	{
		get { return HueTableIndex; }
		set
		{
			if (HueTableIndex != value)
			{
				HueTableIndex = value;
				RefreshShaderProperties();
			}
		}
	}


	public bool Cloaked
	{
		get
		{
			return CloakActive;
		}
		set
		{
			// Same change-only refresh as HueIndex.
			if (CloakActive != value)
			{
				CloakActive = value;
				RefreshShaderProperties();
			}
		}
	}


	public bool IsContainer()
	{
		// A container is any object with a non-zero Capacity, which must be stored as double.
		return PropertyStore.ContainsKey("Capacity") && GetObjectProperty<double>("Capacity") != 0;
	}


	public void SetOverrideGlow(Color pColor, bool pSetContinuous)
	{
		// pSetContinuous is stored as OverrideGlowFlashing, so true makes UpdateGlow flash the
		// glow.
		this.GlowColor = pColor;
		this.OverrideGlowFlashing = pSetContinuous;
		this.OverrideGlowActive = true;
		UpdateGlow();
	}


	public void ClearOverrideColor()
	{
		if (OverrideColorActive)
		{
			OverrideColorActive = false;
			RefreshShaderProperties();
		}
	}


	public void SetOverrideColor(Color pColor)
	{
		// Re-applying the active colour returns early, avoiding a full material pass.
		if (OverrideColorActive && OverrideColor == pColor)
		{
			return;
		}

		OverrideColorActive = true;
		OverrideColor = pColor;
		RefreshShaderProperties();
	}


	// Only change in material properties (including color) work as we use the material property block for rendering WITHOUT
	// changing the shader itself
	public virtual void RefreshShaderProperties()
	{
		// Need to check all child renderers for deleted components..
		RemoveDestroyedRenderers();

		// Falls back to a fresh renderer list when the cache was never built; that list serves
		// this pass only and is not stored.
		List<Renderer> rendererCache = this.rendererCache == null ? new List<Renderer>(transform.GetComponentsInChildren<Renderer>()) : this.rendererCache;

		// Cloak or a translucent base colour requests cloaked rendering; doNotTransparent on the
		// client object overrides both, matching TintColor, which then keeps alpha at 1.
		bool doNotProcess = CloakActive || BaseColor.a < 1.0f;
		if (ClientObjectRef.doNotTransparent)
		{
			doNotProcess = false;
		}

		ProcessChildMaterials(rendererCache, TintColor, PickerColor, HueTableIndex, doNotProcess);
		
		// Update mobiles on owning child client
		if (IsEquipped)
		{
			// An equipped item is shown on its owner, so the owning mobile is asked to refresh its
			// copy after the change.
			MobileInstance mobInst = ClientObjectManager.Instance.GetMobileObjectById(ContainerId);
			if (mobInst != null)
			{
				mobInst.RefreshEquippedObject(this.ObjectId);
			}
		}
	}
	

	public virtual void SetClientPosition(Vector3 pos)
	{
		// Objects in a container whose WorldContainer property is true are parented to it, so pos
		// becomes relative to that container; otherwise pos is set relative to the current parent.
		if (ContainerId != 0)
		{
			DynamicObject parentObject = ClientObjectManager.Instance.GetDynamicObjectById(ContainerId);
			if (parentObject.GetObjectProperty<bool>("WorldContainer"))
			{
				gameObject.transform.parent = parentObject.transform;
			}
		}
		
        gameObject.transform.localPosition = pos;
	}

	
	internal virtual void Initialize(ulong instanceId, NetMessage[] objectData)
	{
		// Resets per-object flags first so nothing carries over from an earlier use of this
		// component.
		this.IsEquipped = false;
		this.ContainerId = 0;
		this.PendingDestroy = false;
		this.IsLocated = false;
		this.idleCount = 0;

		// ClientObjectRef must be bound before the colour setters below, because
		// RefreshShaderProperties and TintColor read it.
		this.ClientObjectRef = this.GetComponent<ClientObject>();
	    this.ClientObjectRef.DynamicInst = this;
        
        // Cache shader related vars first
        SpawnObjectMessage spawnMessage = ClientObjectManager.FindEntity<SpawnObjectMessage>(objectData);
        // Written directly, without a refresh, so the HueIndex and BaseColor setters that follow
        // already render with the right cloak state.
        CloakActive = spawnMessage.IsStatic;
		
		this.HueIndex = (int)spawnMessage.TypeId;
		this.BaseColor = PositionConverter.ConvertToColor(spawnMessage.OwnerId);

        // The spawn message's Position vector is what is passed to UpdateScale here.
        CoreUtil.ShardEngineMath.Vec3 scale = spawnMessage.Position;
        UpdateScale(scale);

        SettingsUpdateMessage settingsMessage = ClientObjectManager.FindEntity<SettingsUpdateMessage>(objectData);	    
        if (settingsMessage != null && settingsMessage.Settings != null)
        {
            // Replaces the whole store; without a settings message the existing properties remain.
            ObjectProperties = ClientObjectManager.ConvertToClientProps(settingsMessage.Settings);
        }

        BoundsUpdateMessage boundsMessage = ClientObjectManager.FindEntity<BoundsUpdateMessage>(objectData);
        if (boundsMessage != null && boundsMessage.Bounds != null)
        {
            // Built into a new list so the client object owns its own collection.
            ClientObjectRef.LocalCollisionBounds = new List<Rect3>(boundsMessage.Bounds);
        }
        else
        {
            ClientObjectRef.LocalCollisionBounds = new List<Rect3>();
        }

        Transform objectBounds = transform.Find("ObjectBounds");
        if (objectBounds != null)
        {
            ObjectBounds = objectBounds.GetComponent<BoxCollider>();	    
        }
        
        // Only direct children named Collider or ObjectBounds are deactivated; ObjectBounds keeps
        // its BoxCollider reference.
        foreach (Transform child in transform)
        {
            if (child.name == "Collider" || child.name == "ObjectBounds")
            {
                child.gameObject.SetActive(false);
            }
        }

		// Replays only the first state property found, in this order, through
		// OnObjectPropertyChanged so listeners set up the initial look; an object with both IsOpen
		// and Text gets only IsOpen replayed.
		if (HasObjectProperty("IsDestroyed"))
		{
			OnObjectPropertyChanged("IsDestroyed", GetObjectProperty<bool>("IsDestroyed"));
		}
		else if (HasObjectProperty("IsTriggered"))
		{
			OnObjectPropertyChanged("IsTriggered", GetObjectProperty<bool>("IsTriggered"));
		}
		else if (HasObjectProperty("IsActivated"))
		{
			OnObjectPropertyChanged("IsActivated", GetObjectProperty<bool>("IsActivated"));
		}
		else if (HasObjectProperty("IsOpen"))
		{
			OnObjectPropertyChanged("IsOpen", GetObjectProperty<bool>("IsOpen"));
		}
		else if (HasObjectProperty("Variation"))
		{
			OnObjectPropertyChanged("Variation", GetObjectProperty<string>("Variation"));
		}
		else if (HasObjectProperty("EmissionColor"))
		{
			OnObjectPropertyChanged("EmissionColor", GetObjectProperty<string>("EmissionColor"));
		}
		else if (HasObjectProperty("Text"))
		{
			OnObjectPropertyChanged("Text", GetObjectProperty<string>("Text"));
		}

		// An empty override leaves the prefab's audio path in place.
		if (this.HasObjectProperty("AudioIdentifierOverride") && this.GetObjectProperty<string>("AudioIdentifierOverride") != "")
		{
			this.ClientObjectRef.FMODAudioPath = this.GetObjectProperty<string>("AudioIdentifierOverride");
		}
        
        // Set our position initially
		InitializePosition(objectData);
	}


	/// <summary>
	/// Requires a MoveObjectMessage among objectData; its from and to positions, timestamp and
	/// instant flag are handed to the manager for the first placement.
	/// </summary>
	internal virtual void InitializePosition(NetMessage[] objectData)
	{
		MoveObjectMessage moveMessage = ClientObjectManager.FindEntity<MoveObjectMessage>(objectData);
        ClientObjectManager.Instance.UpdateObjectPosition(this, moveMessage.FromPosition, moveMessage.ToPosition, moveMessage.Timestamp, moveMessage.IsInstant, true);
	}

	public bool IsOffScreen()
	{
		// Without a main camera the object counts as off screen; otherwise the pivot's screen
		// point is checked against the screen rectangle, so a large object whose pivot is outside
		// counts as off screen.
		if (Camera.main == null)
		{
			return true;
		}
		
		Vector3 screenPos = Camera.main.WorldToScreenPoint (this.transform.position);
		return screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height;
	}


	protected void UpdateTooltip()
	{
		// Non-interactive objects show no tooltip. Without a display name the plain tooltip is
		// keyed "Object"+ObjectId, which RefreshTooltip matches later; with a display name the
		// item tooltip shows even when the text is empty; with neither nothing is shown.
		if (this.IsNonInteractive)
		{
			return;
		}

		string tooltipText = GetTooltip();

		// Normal description tooltip
		if ((DisplayNameValue == null || DisplayNameValue == "") && tooltipText != "")
		{
			Tooltip.ShowText(tooltipText, "Object" + ObjectId, GetKeyHints());
			return;
		}

		// Tooltip for items (with an icon)
		if (DisplayNameValue != null && DisplayNameValue != "")
		{
			Tooltip.ShowItemText(DisplayNameValue, tooltipText, GetKeyHints());
		}
	}


	public void RefreshTooltip()
	{
		// Only redraws when the tooltip on screen carries this object's plain-text key.
		if (Tooltip.CurrentKey == "Object" + ObjectId)
		{
			UpdateTooltip();
		}
	}


	/// <summary>
	/// Performs the same teardown as OnDestroy for an object being pooled rather than destroyed.
	/// </summary>
	public virtual void PoolOutObjectData()
	{
		if (!ApplicationController.IsExitingScene)
		{
			// Release out any tooltip
			this.ReleaseOverheadPanel();


			// If we were top level walkable surface, update surface heights.
			if (ClientObjectManager.Instance && this.HasWalkableSurface())
			{
				ClientObjectManager.Instance.UpdateSurfacePositions();
			}

			if (ApplicationController.Instance && ApplicationController.Instance.InputController && ApplicationController.Instance.InputController.CurrentTarget == this)
			{
				ApplicationController.Instance.InputController.SetCurrentTarget(null);
			}
		}

		for (int i = this.fmodEventInstances.Count - 1; i >= 0; i--)
		{
			FMOD.Studio.EventInstance evt = this.fmodEventInstances[i];

			evt.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			evt.release();
			this.fmodEventInstances.RemoveAt(i);
		}
	}


	public virtual void UpdateScale(CoreUtil.ShardEngineMath.Vec3 scale)
	{
		// Scale applies to anything held in a container and to any object without an
		// InventoryObject component; a top-level InventoryObject keeps its scale.
		if ((ContainerId != 0) || !(GetComponent<InventoryObject>()))
			gameObject.transform.localScale = PositionConverter.CreateFromVec3(scale);
	}


	public virtual void DoClickAction(bool pShiftKeyDown)
	{
		// Any pending target request takes the click.
		if (InputController.Instance.TargetRequestType != InputController.TargetRequestType2.None)
		{
			InputController.Instance.HandleTargetResponse(ClientObjectRef);
			return;
		}

		// Top-level objects: Attack attacks and may path to the target, ShowInteractionMenu opens
		// the menu, out-of-range objects are pathed to in pathfinding mode, and in-range clicks
		// loot a container when the flag is set or target a living mobile. Held objects only react
		// when they are the player's equipped backpack.
		if (ContainerId == 0)
		{
			// Check if this object is only in range because of 3D overlap - such as above, below, etc.
			bool inInteractionRange2D = ApplicationController.Instance.Player.IsInInteractRange(ClientObjectRef);
			
			if (DefaultInteractionName == "Attack")
			{
				ApplicationController.Instance.Player.AttackObject(this);

				// Try and move to target if we're pathfinding and outside of interaction range.
				if (ApplicationController.Instance.Player.PathingEnabled &&
					(InputController.Instance.PathfindingEnabled || ApplicationController.Instance.Player.AlwaysUsePathfinding) &&
					(ApplicationController.Instance.Player.CanMove && !inInteractionRange2D))
				{
					ApplicationController.Instance.Player.SetPathObject(ClientObjectRef, LocalPlayer.MoveMode.None, null);
				}
				return;
			}
			else if (DefaultInteractionName == "ShowInteractionMenu")
			{
				ApplicationController.Instance.GameClient.SendRequestContextMenu(this.ObjectId);
				return;
			}


			if (ApplicationController.Instance.Player.PathingEnabled)
			{
				// Path to this object if we're in pathfinding mode only
				if (InputController.Instance.PathfindingEnabled ||
					ApplicationController.Instance.Player.AlwaysUsePathfinding)
				{
					if (!inInteractionRange2D)
					{
						// If we are a mobile then we need to enable the setting to move to begin moving..
						if (this is MobileInstance)
						{
							if (!ApplicationController.Instance.Player.CanMove)
							{
								return;
							}
						}
						InputController.Instance.PlaySurfaceClickEffect(transform.position);
						
						// Set our path to this object
						ApplicationController.Instance.Player.SetPathObject(ClientObjectRef,
							pShiftKeyDown ? LocalPlayer.MoveMode.PickUp : LocalPlayer.MoveMode.Use, null);
						return;
					}
				}
			}
			
			// Get all child objects in container if it is a container and we requested to. 
			if (pShiftKeyDown && ContainerId == 0 && IsContainer())
			{
				// Server-side script command with the object id appended after lootall.
				ApplicationController.Instance.GameClient.SendScriptCommand("lootall " + ObjectId, 0);
			}
			else
			{
				if (this is MobileInstance && !((MobileInstance)this).IsDead)
				{
					InputController.Instance.SetCurrentTarget(this);
					return;
				}
			}
		}
		else if (GetEquipSlot() == "Backpack")
		{
			ulong containerId = ContainerId;
			ulong curPlayerId = ApplicationController.Instance.Player.ObjectId;
			if (containerId == curPlayerId)
			{
				new BackpackToggleAction().Execute();
			}
		}
	}


	public virtual void DoDoubleClickAction()
	{
		// Sends use with the id and default interaction, e.g. "use 42 Use" for object 42 without a
		// DefaultInteraction property.
		ApplicationController.Instance.GameClient.SendScriptCommand("use " + ObjectId + " " + DefaultInteractionName, 0);
	}


	protected virtual Tooltip.TooltipHint[] GetKeyHints()
	{
		// The left-button hint is Pick Up for held or weighted objects (a missing Weight reads 0
		// and counts), else the menu or the default interaction name; a menu hint follows unless
		// the default already is the menu, on the right button under WASD or as Alt plus left
		// otherwise.
		List<Tooltip.TooltipHint> hints = new List<Tooltip.TooltipHint>();
		if (ContainerId != 0 || Weight != -1)
		{
			hints.Add(Tooltip.TooltipHint.MouseHint(0, "Pick Up"));
		}
		else if (DefaultInteractionName == "ShowInteractionMenu")
		{
			hints.Add(Tooltip.TooltipHint.MouseHint(0, "Interaction Menu"));
		}
		else
		{
			hints.Add(Tooltip.TooltipHint.MouseHint(0, DefaultInteractionName));
		}

		if (DefaultInteractionName != "ShowInteractionMenu")
		{
			if (InputController.Instance.CurControlScheme == InputController.ControlScheme.WASD)
			{
				hints.Add(Tooltip.TooltipHint.MouseHint(1, "Interaction Menu"));
			}
			else
			{
				hints.Add(Tooltip.TooltipHint.MouseHint(0, "(Hold Alt) Interaction Menu"));
			}
		}
		return hints.ToArray();
	}


	public ClientObject ClientObjectProxy
	{
		get { return ClientObjectRef; }
		set { ClientObjectRef = value; }
	}

	public uint RuntimeIdentifier
	{
		get { return this.RuntimeId; }
	}


	///////////////////////// Object Prop Access //////////////////////////////

	public bool HasObjectProperty(string propName)
	{
		if (!PropertyStore.ContainsKey(propName))
		{
			return false;
		}
		return true;
	}


	/// <summary>
	/// Untyped read: missing names give null, present values are returned boxed without a cast.
	/// </summary>
	public object GetObjectProperty(string propName)
	{
		if (!PropertyStore.ContainsKey(propName))
		{
			return null;
		}
		return PropertyStore[propName];
	}


	///////////////////////// Public get/set methods ////////////////////////

	[HideInInspector]
	public string DisplayName
	{
		get { return DisplayNameValue; }
	}

	/// <summary>
	/// Checks if the Dynamic Object can be interacted with
	/// </summary>
	public virtual bool IsNonInteractive
	{
		// && binds before ||, so this is NoInteract on the client object, or a NoInteract property
		// that is true; the property must be stored as bool.
		get { return this.ClientObjectRef.NoInteract || this.HasObjectProperty("NoInteract") && (bool)this.GetObjectProperty("NoInteract"); }
	}


	public virtual void SetDisplayName(string displayName)
	{
		this.DisplayNameValue = displayName;
	}


	public Color BaseColor
	{
		get { return DefaultColor; }
		set
		{
			// Change-only refresh, as with HueIndex and Cloaked.
			if (DefaultColor != value)
			{
				DefaultColor = value;
				RefreshShaderProperties();
			}
		}
	}
	
	public bool IsInTransformEditor
	{
		get { return ClientObjectTransformEditor.Instance != null && ClientObjectTransformEditor.Instance.SelectedObjects.Contains(this.gameObject); }
	}
	
	protected void RemoveDestroyedRenderers()
	{
		if (this.rendererCache == null) {
			return;
		}
		
		// Iterates a copy so entries can be removed from the cache during the loop.
		List<Renderer> destLst = new List<Renderer>(this.rendererCache);
		foreach (Renderer curRenderer in destLst) 
		{
			// Unity overrides Equals so a destroyed Renderer compares equal to null even though
			// the reference is still held.
			if (curRenderer.Equals(null))
			{
				this.rendererCache.Remove (curRenderer);
			}
		}
	}


	protected virtual Color TintColor
	{
		get
		{
			// Alpha rules: doNotTransparent forces 1, cloak forces 0.4, otherwise the chosen
			// colour's own alpha. Example: an override red with alpha 0.5, uncloaked, gives
			// (1,0,0,0.5), which makes ProcessChildMaterials cloak.
			Color color = OverrideColorActive ? OverrideColor : DefaultColor;
			float a = 1f;
			if (!ClientObjectRef.doNotTransparent)
			{
				if (CloakActive)
				{
					a = 0.4f;
				}
				else
				{
					a = color.a;
				}
			}
			return new Color(color.r, color.g, color.b, a);
		}
	}


	protected virtual Color HighlightColor
	{
		get
		{
			if (OverrideGlowActive)
			{
				return GlowColor;
			}
			if (IsTargetted && ApplicationController.Instance.Player.IsInCombatMode())
			{
				return Color.red;
			}
			return Color.white;
		}
	}


	// Pick the default interaction - by default its a Use, but maybe we change this to "Pull/Enter/etc.
	public virtual string DefaultInteractionName
	{
		// An empty string stored under DefaultInteraction is returned as is rather than falling
		// back to Use.
		get { return HasObjectProperty("DefaultInteraction") ? GetObjectProperty<string>("DefaultInteraction") : "Use"; }
	}


	/// <summary>
	/// Gets the default interaction for Mouse Left Button.
	/// </summary>
	/// <value>The default interaction.</value>
	public virtual string InteractionCommand
	{
		get
		{
			// Maps the default interaction to a command: Buy and Attack pass through, Interact
			// becomes MobileInteract, and anything else, Use included, becomes PickUp; a client
			// object with NoInteract gets null. Unlike IsNonInteractive, the NoInteract property
			// is not checked here.
			if (this.ClientObjectRef.NoInteract)
			{
				return null;
			}
			// Pick the default interaction - by default its a Use, but maybe we change this to "Pull/Enter/etc.
			string defaultInteraction = this.HasObjectProperty("DefaultInteraction") ? this.GetObjectProperty<string>("DefaultInteraction") : "Use";
			if (defaultInteraction == "Buy")
			{
				return "Buy";
			}
			else if (defaultInteraction == "Attack")
			{
				return "Attack";
			}
			else if (defaultInteraction == "Interact")
			{
				return "MobileInteract";
			}
			else
			{
				return "PickUp";
			}
		}
	}


	public virtual bool DenyPickup
	{
		// A missing property reads false, so pickup is allowed by default.
		get { return GetObjectProperty<bool>("DenyPickup"); }
	}


	public virtual void SetTargetted(bool targetted)
	{
		IsTargetted = targetted;
		UpdateGlow();
	}


	public virtual void UpdateSurfacePosition()
	{
		// Objects being edited keep their edited transform instead of snapping back to the server
		// position.
		if (!IsInTransformEditor)
		{
			SetPosition(ClientPosition, false);
		}
	}


	public List<Renderer> GetRenderCompCache()
	{
		// Returns the live list, not a copy.
		return this.rendererCache;
	}


	public void StopEffect(string EffectName, float FadeTime)
	{
		// Equipped items delegate to the owning mobile; otherwise each tracked effect named
		// EffectName fades out through AutoDestroyParticle or is destroyed at once. Names follow
		// PlayEffect, so an effect started with an EffectId must be stopped by that id.
		if (IsEquipped)
		{
			MobileInstance owner = ClientObjectManager.Instance.GetMobileObjectById(ContainerId);
			if (owner != null)
			{
				owner.StopEquipmentEffect(ObjectId, EffectName, FadeTime);
			}
		}
		else
		{
			this.ActiveEffects.RemoveAll((Transform effectTransform) => effectTransform == null);
			foreach (Transform effectTransform in this.ActiveEffects)
			{
				if (effectTransform.name == EffectName)
				{
					AutoDestroyParticle particleEffect = effectTransform.GetComponentInChildren<AutoDestroyParticle>();
					if (particleEffect != null)
					{
						particleEffect.KillEffect(FadeTime);
					}
					else
					{
						Destroy(effectTransform.gameObject);
					}
				}
			}
		}
	}


	public void PlayEffect(string EffectName, float Duration = 0f, string EffectArgs = null)
	{
		// Held but unequipped objects play nothing; only equipped items, through their owner, and
		// top-level objects show effects.
		if (IsEquipped)
		{
			MobileInstance owner = ClientObjectManager.Instance.GetMobileObjectById(ContainerId);
			if (owner != null)
			{
				owner.PlayEquipmentEffect(ObjectId, EffectName, Duration, EffectArgs);
			}
		}
		else if (ContainerId == 0)
		{
			Transform hitPoint = GetEffectHitPoint(transform, PositionConverter.ExtractEffectArg(EffectArgs, "Bone"));

			int wispIndex;
			// A WispIndex argument attaches the effect to that wisp slot instead of the bone,
			// creating the wisp effect on first use.
			if (int.TryParse(PositionConverter.ExtractEffectArg(EffectArgs, "WispIndex"), out wispIndex))
			{
				WispEffect wisp = GetComponentInChildren<WispEffect>();
				if (wisp == null)
				{
					wisp = WispEffect.InstantiateWispEffect(this);
				}
				hitPoint = wisp.GetTransformAtWispIndex(wispIndex);
			}
			else
			{
				wispIndex = -1;
			}

			if (hitPoint != null)
			{
				GameObject effect = ClientObjectManager.Instance.InstantiateEffect(EffectName);
				if (effect == null)
				{
					Debug.LogError("Effect does not exist in effect library (On ClientObjectManager): " + EffectName);
					return;
				}

				AutoDestroyParticle autoDestroy = effect.GetComponent<AutoDestroyParticle>();
				if (autoDestroy == null)
				{
					autoDestroy = effect.AddComponent<AutoDestroyParticle>();
				}
				// A Duration of 0 keeps the effect's own lifetime.
				if (Duration != 0f)
				{
					autoDestroy.Lifetime = Duration;
				}

				// Name priority: EffectId if given, else WispEffect plus the index, else
				// EffectName.
				if (wispIndex != -1)
				{
					effect.name = "WispEffect" + wispIndex;
				}
				else
				{
					effect.name = EffectName;
				}

				string effectId = PositionConverter.ExtractEffectArg(EffectArgs, "EffectId");
				if (!string.IsNullOrEmpty(effectId))
				{
					effect.name = effectId;
				}

				// Radius scales x and z with a fixed height of 2; a Scale argument is applied
				// after it and overrides it uniformly. Example: Radius 3 gives (3,2,3), and adding
				// Scale 0.5 gives (0.5,0.5,0.5).
				string radiusArg = PositionConverter.ExtractEffectArg(EffectArgs, "Radius");
				if (radiusArg != null)
				{
					float radius = float.Parse(radiusArg);
					effect.transform.localScale = new Vector3(radius, 2f, radius);
				}

				string scaleArg = PositionConverter.ExtractEffectArg(EffectArgs, "Scale");
				if (scaleArg != null)
				{
					float scale = float.Parse(scaleArg);
					effect.transform.localScale = new Vector3(scale, scale, scale);
				}

				// Parented and zeroed locally so the effect sits exactly on the hit point and
				// follows it.
				effect.transform.parent = hitPoint;
				effect.transform.localPosition = Vector3.zero;
				effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
				// Effect scripts can read the raw argument string from an InitEffect method.
				effect.SendMessage("InitEffect", EffectArgs, SendMessageOptions.DontRequireReceiver);
				ActiveEffects.Add(effect.transform);
			}
		}
	}


	public virtual void PlayAnimation(string clipName)
	{
		// Plays on the first Animator found on this object or its children, if any.
		var anim = GetComponentInChildren<Animator>();
		if (anim != null)
		{
			anim.Play(clipName);
		}
	}


	public void ReleaseStoppedEvents()
	{
		// Releases at most one stopped instance per call; returning right after Remove keeps the
		// foreach from continuing over the changed list.
		FMOD.Studio.PLAYBACK_STATE state;
		foreach (FMOD.Studio.EventInstance instance in this.fmodEventInstances)
		{
			instance.getPlaybackState(out state);
			if (state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
			{
				if (this.fmodEventInstances != null)
				{
					this.fmodEventInstances.Remove(instance);
				}
				FMODUnity.RuntimeManager.DetachInstanceFromGameObject(instance);
				instance.release();
				return;
			}
		}
	}


	/// <summary>
	/// Plays nothing when no ClientObjectManager exists or the path is unknown. The instance is
	/// attached to the top-level owner, or to the player when forceSourceAsPlayer is set, so sounds
	/// from held items come from the holder.
	/// </summary>
	public void PlaySoundAtLoc(string SoundID, float ConstantLoopLimit = 0.0f, string Attenuation = "", bool forceSourceAsPlayer = false,
	                           Dictionary<string, float> fmodParameters = null)
	{
		FMOD.Studio.EventDescription eventDescription;

		if (Attenuation != "")
		{
			FMODUnity.RuntimeManager.StudioSystem.getEvent(SoundID, out eventDescription);
		}

		if (ClientObjectManager.Instance != null)
		{
			DynamicObject owningObject;
			if (!forceSourceAsPlayer)
			{
				owningObject = ClientObjectManager.Instance.GetTopLevelObject(this);
			}
			else
			{
				owningObject = ClientObjectManager.Instance.GetDynamicObjectById(ApplicationController.Instance.Player.ObjectId);
			}

			if (FMODUnity.RuntimeManager.StudioSystem.getEvent(SoundID, out eventDescription) == FMOD.RESULT.OK)
			{
				FMOD.Studio.EventInstance evt = FMODUnity.RuntimeManager.CreateInstance(SoundID);
				if (fmodParameters != null)
				{
					foreach (KeyValuePair<string, float> kvp in fmodParameters)
					{
						evt.setParameterByName(kvp.Key, kvp.Value);
					}
				}
				// Tracked before starting so StopSound, UpdateSound and teardown can find it; a
				// positive ConstantLoopLimit stops it by path after that many seconds.
				this.fmodEventInstances.Add(evt);
				evt.start();
				if (ConstantLoopLimit > 0.0f)
				{
					StartCoroutine(_WaitForSecondsThenStop(ConstantLoopLimit, SoundID));
				}
				FMODUnity.RuntimeManager.AttachInstanceToGameObject(evt, owningObject.transform, owningObject.GetComponent<Rigidbody>());
			}
		}
	}


	public void PlaySoundWithIdentifierAtLoc(string SoundID, float ConstantLoopLimit = 0.0f, string Attenuation = "", bool forceSourceAsPlayer = false,
	                                         Dictionary<string, float> fmodParameters = null)
	{
		FMOD.Studio.EventDescription eventDescription;
		// The identifier path is FMODAudioPath, an underscore and the lowercased SoundID; when no
		// path is set or the event is unknown, only a log line results.
		if (ClientObjectRef.FMODAudioPath != "")
		{
			if (FMODUnity.RuntimeManager.StudioSystem.getEvent(ClientObjectRef.FMODAudioPath + "_" + SoundID.ToLower(), out eventDescription) == FMOD.RESULT.OK)
			{
				string path;
				eventDescription.getPath(out path);
				// Plays by the path FMOD reports for the found event.
				PlaySoundAtLoc(path, ConstantLoopLimit, Attenuation, forceSourceAsPlayer, fmodParameters);
				return;
			}
		}
		Debug.Log("[ClientObject::PlaySoundWithIdentifierAtLoc] Attempted to play sound without identifier client id: " + ClientObjectRef.ClientId + " DisplayName: " + DisplayNameValue);
	}


	public virtual Transform GetEffectHitPoint(Transform pEntityTransform, string pBone = null)
	{
		// Lookup order: Ground uses a child EffectGroundPoint at the local origin, created on
		// first use; any other bone name is searched in the hierarchy; failing that, a random
		// direct child named EffectHitPoint is picked, and if none exists one is created one unit
		// above the origin and reused later.
		if (pBone != null && pBone != "")
		{
			if (pBone == "Ground")
			{
				var groundHit = this.transform.Find("EffectGroundPoint"); 
				if (groundHit == null)
				{
					groundHit = new GameObject("EffectGroundPoint").transform;
					groundHit.transform.parent = this.transform;
					groundHit.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					groundHit.transform.rotation = new Quaternion();
				}
				return groundHit;
			}
			
			var childHit = PositionConverter.SearchHierarchyForTransform(transform, pBone);
			if (childHit)
			{
				return childHit;
			}
		}
		List<Transform> hitPoints = new List<Transform>();

		foreach (Transform child in transform)
		{
			if (child.name == "EffectHitPoint")
			{
				hitPoints.Add(child);
			}
		}

		if (hitPoints.Count > 0)
		{
			// Random.Range with ints excludes the upper bound, so each of the Count hit points can
			// be picked.
			return hitPoints[UnityEngine.Random.Range(0, hitPoints.Count)];
		}
		else
		{
			GameObject emitPoint = new GameObject("EffectHitPoint");
			emitPoint.transform.parent = this.transform;
			emitPoint.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
			emitPoint.transform.rotation = new Quaternion();
			return emitPoint.transform;
		}
	}


	// Updates the object to use the new client id appearance.
	public virtual void ChangeAppearance(int pClientObjectId, string pVariation)
	{
		// Ids outside the library are ignored. The new look comes from a temporary instance of the
		// prefab: its children move under this object, audio paths and the container scene prefab
		// are copied, the old children are destroyed and the temporary root last.
		if (pClientObjectId < 0 || pClientObjectId >= ClientObjectManager.Instance.ClientObjectLibrary.Length)
			return;

		GameObject newClientObjectPrefab = ClientObjectManager.Instance.LoadClientObject(pClientObjectId, pVariation);
		// Falls back to the missing-object prefab when the variant cannot be loaded.
		if (newClientObjectPrefab == null)
			newClientObjectPrefab = ClientObjectManager.Instance.LoadMissingObject();

		// Sanity checking
		if (newClientObjectPrefab == null)
		{
			Debug.LogError("[ClientObject::ChangeAppearance] Missing prefab for client id: " + pClientObjectId);
			return;
		}
		
		// Pull out the children under us since we're going to replace them
		List<Transform> cachedPathContainer = new List<Transform>();
		// Old children are gathered before the new ones move in, so only the previous appearance
		// gets destroyed.
		foreach (Transform child in transform)
		{
			cachedPathContainer.Add(child);
		}
		
		GameObject newClientObject = UnityEngine.Object.Instantiate(newClientObjectPrefab, Vector3.zero, new Quaternion()) as GameObject;
		
		// Reparent the children of the newly created object under us
		List<Transform> parentList = new List<Transform>();
		// Children are collected into a list first, since reparenting while enumerating a
		// transform's children changes that enumeration.
		foreach (Transform child in newClientObject.transform)
		{
			parentList.Add(child);
		}
		
		foreach (Transform child in parentList)
		{
			// Local values are saved and reapplied because assigning parent keeps world values and
			// would otherwise alter them.
			Vector3 childPos = child.localPosition;
			Vector3 childScale = child.localScale;
			Quaternion childRotation = child.localRotation;
			child.parent = transform;
			child.localPosition = childPos;
			child.localRotation = childRotation;
			child.localScale = childScale;
		}
		
		// Copy over client object data
		ClientObjectRef.ClientId = pClientObjectId;
		ClientObjectRef.FMODAudioPath = newClientObject.GetComponent<ClientObject>().FMODAudioPath;
		ClientObjectRef.OptionalFMODFootstepPath = newClientObject.GetComponent<ClientObject>().OptionalFMODFootstepPath;

		ContainerObject cachedContainer = GetComponent<ContainerObject>();
		if (cachedContainer) {

			ContainerObject newContainer = newClientObject.GetComponent<ContainerObject>();

			if (newContainer) {
				cachedContainer.ContainerScenePrefab = newContainer.ContainerScenePrefab;
			}
		}
		
		// Destroy the previous children
		foreach (Transform child in cachedPathContainer)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}

		// Refresh all our shaders and such
		this.RefreshRendererCache();
		// The renderer cache is rebuilt just before this, so colour, hue and cloak reach the new
		// renderers.
		this.RefreshShaderProperties();
		
		// Delete newly created object - only copied over the needed attachments..
		UnityEngine.Object.Destroy(newClientObject);
	}


	protected void RefreshRendererCache()
	{
		// Uses GetComponentsInChildren without includeInactive, so renderers on inactive children
		// are left out.
		this.rendererCache = new List<Renderer>(transform.GetComponentsInChildren<Renderer>());
	}
}
