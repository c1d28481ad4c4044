/*
 * Fades every renderer under this object from FadeStartAlpha to FadeEndAlpha over FadeSpeed
 * seconds. FadeOut walks the transform tree once, saving each renderer's shaders and layer,
 * swapping in transparent shaders, changing its layer and hiding particle children. Update then
 * writes an interpolated "_Alpha" to all their materials each frame and, at the end, notifies a
 * listener or sends a message. Reset puts the saved shaders back, reactivates particles and
 * forgets the recorded renderers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CustomFadeObject : MonoBehaviour
{
	/// <summary>
	/// Per-renderer record; OriginalShaders is indexed like renderer.materials so shaders can be
	/// restored by position.
	/// </summary>
	private class FadeTargetState
	{
		public Transform Root;

		public Shader[] OriginalShaders;

		public Color TintColor;

		public int OriginalLayer;
	}

	public float FadeStartAlpha = 1f;

	public float FadeEndAlpha;

	public float FadeSpeed = 1f;

	public bool FadeOnStart;

	public bool FadeOnEnable;

	public bool ResetOnDisable;

	public bool ResetOnDetach = true;

	public GameObject FadeCompleteTarget;

	public string FadeCompleteAction;

	/// <summary>
	/// Filled by GetFadeObjects and emptied by Reset; a transform already listed is not recorded
	/// twice.
	/// </summary>
	private List<FadeTargetState> fadeObjects = new List<FadeTargetState>();

	private float currentAlpha = 1f;

	/// <summary>
	/// Keys are current shader names, values the names of their transparent replacements; filled by
	/// the static constructor.
	/// </summary>
	private static Dictionary<string, string> transparentShaderMap;

	private static string defaultTransparentShader;

	private float fadeTimer;

	private bool isFading;

	private void Start()
	{
		if (FadeOnStart)
		{
			FadeOut();
		}
	}

	private void OnEnable()
	{
		if (FadeOnEnable)
		{
			FadeOut();
		}
	}

	private void OnDisable()
	{
		if (ResetOnDisable)
		{
			Reset();
		}
	}

	private void OnDestroy()
	{
		if (ResetOnDetach)
		{
			Reset();
		}
	}

	public void FadeOut()
	{
		isFading = true;
		// Restarts the fade, but a root already recorded is skipped, so saved shaders stay the
		// originals.
		currentAlpha = FadeStartAlpha;
		fadeTimer = 0f;
		GetFadeObjects(base.transform);
		SetEffects(base.transform, shown: false);
	}

	public void Reset()
	{
		foreach (FadeTargetState item in fadeObjects)
		{
			SetShaderInAllMaterials(item.Root.GetComponent<Renderer>(), item, fixShader: false);
		}
		SetEffects(base.transform, shown: true);
		fadeObjects.Clear();
	}

	private void Update()
	{
		if (isFading)
		{
			fadeTimer += Time.deltaTime;
			// Remaining fraction of the fade: with FadeSpeed 2 and fadeTimer 0.5, num is 0.75, so
			// fading 1 to 0 gives alpha 0.75. Mathf.Min caps the ratio at exactly 1, so num ends
			// at exactly 0.
			float num = 1f - Mathf.Min(fadeTimer, FadeSpeed) / FadeSpeed;
			if (isFading)
			{
				currentAlpha = FadeEndAlpha + (FadeStartAlpha - FadeEndAlpha) * num;
				foreach (FadeTargetState item in fadeObjects)
				{
					if (item.Root.GetComponent<Renderer>() != null)
					{
						SetFloatInAllMaterials(item.Root.GetComponent<Renderer>(), "_Alpha", currentAlpha);
					}
				}
			}
			// Exact comparison is reliable because the clamp above yields exactly zero.
			if (num == 0f)
			{
				isFading = false;
				if (FadeCompleteAction != null && FadeCompleteAction != "")
				{
					// FadeCompleteTarget falls back to this object. A non-empty action name is
					// required even when an IFadeListener handles the callback.
					GameObject gameObject = ((!(FadeCompleteTarget != null)) ? base.gameObject : FadeCompleteTarget);
					IFadeListener component = gameObject.GetComponent<IFadeListener>();
					if (component != null)
					{
						component.OnFadeComplete(base.transform);
					}
					else
					{
						gameObject.SendMessage(FadeCompleteAction, base.transform, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	private void GetFadeObjects(Transform Target)
	{
		// Finding the transform already recorded stops the recursion into its children as well.
		if (!fadeObjects.Any((FadeTargetState existing) => existing.Root == Target))
		{
			// Particle renderers are left out here; SetEffects toggles them instead.
			if (Target.GetComponent<Renderer>() != null && Target.GetComponent<ParticleSystem>() == null)
			{
				FadeTargetState fadeTarget = new FadeTargetState();
				fadeTarget.Root = Target;
				int num = Target.GetComponent<Renderer>().materials.Length;
				fadeTarget.OriginalShaders = new Shader[num];
				for (int i = 0; i < num; i++)
				{
					fadeTarget.OriginalShaders[i] = Target.GetComponent<Renderer>().materials[i].shader;
				}
				// The original layer is saved before the layer change below.
				fadeTarget.OriginalLayer = Target.gameObject.layer;
				fadeObjects.Add(fadeTarget);
				SetShaderInAllMaterials(Target.GetComponent<Renderer>(), fadeTarget, fixShader: true);
				Target.gameObject.layer = PositionConverter.JJOKACMJFBE;
			}
			for (int j = 0; j < Target.childCount; j++)
			{
				Transform target = Target.GetChild(j);
				GetFadeObjects(target);
			}
		}
	}

	/// <summary>
	/// Visits descendants only, not Target itself, at any depth.
	/// </summary>
	private void SetEffects(Transform Target, bool shown)
	{
		for (int i = 0; i < Target.childCount; i++)
		{
			Transform transform = Target.GetChild(i);
			if ((bool)transform.GetComponent<ParticleSystem>())
			{
				transform.gameObject.SetActive(shown);
			}
			SetEffects(transform, shown);
		}
	}

	/// <summary>
	/// With fixShader, each material gets the mapped transparent shader or the default one;
	/// otherwise the shader saved at the same index is restored, which relies on the material count
	/// staying the same.
	/// </summary>
	private void SetShaderInAllMaterials(Renderer renderer, FadeTargetState oi, bool fixShader)
	{
		if (renderer == null)
		{
			return;
		}
		for (int i = 0; i < renderer.materials.Length; i++)
		{
			Shader shader;
			if (fixShader)
			{
				if (transparentShaderMap.ContainsKey(renderer.materials[i].shader.name))
				{
					shader = Shader.Find(transparentShaderMap[renderer.materials[i].shader.name]);
				}
				else
				{
					shader = Shader.Find(defaultTransparentShader);
				}
			}
			else
			{
				shader = oi.OriginalShaders[i];
			}
			// Assigns only when different, leaving matching materials untouched.
			if (renderer.materials[i].shader != shader)
			{
				renderer.materials[i].shader = shader;
			}
		}
	}

	private void SetColorInAllMaterials(Renderer renderer, string name, Color color)
	{
		if (renderer == null)
		{
			return;
		}
		for (int i = 0; i < renderer.materials.Length; i++)
		{
			renderer.materials[i].SetColor(name, color);
		}
	}

	private void SetFloatInAllMaterials(Renderer renderer, string name, float value)
	{
		if (renderer == null)
		{
			return;
		}
		for (int i = 0; i < renderer.materials.Length; i++)
		{
			renderer.materials[i].SetFloat(name, value);
		}
	}

	/// <summary>
	/// Maps tree shaders to their transparent counterparts; any other shader falls back to
	/// defaultTransparentShader.
	/// </summary>
	static CustomFadeObject()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Hidden/Nature/Tree Creator Bark Optimized", "Custom Nature/Tree Creator Bark Optimized - Transparent");
		dictionary.Add("Nature/Tree Creator Leaves Fast", "Custom Nature/Tree Creator Leaves Fast - Transparent");
		dictionary.Add("Hidden/Nature/Tree Creator Leaves Fast Optimized", "Custom Nature/Tree Creator Leaves Fast Optimized - Transparent");
		dictionary.Add("Hidden/Nature/Tree Creator Leaves Optimized", "Custom Nature/Tree Creator Leaves Optimized - Transparent");
		dictionary.Add("Nature/SpeedTree", "Custom Nature/Tree Creator Leaves Optimized - Transparent");
		transparentShaderMap = dictionary;
		defaultTransparentShader = "Custom/CustomShader_Transparent";
	}
}
