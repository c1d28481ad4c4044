/*
 * Keeps a shader float on all child renderers in step with the object's "Ratio" stat, and passes
 * an "EndTurn" flag to the model's animator. Update eases the shown value toward the stat, then
 * snaps it with CapRatio, which also resets the ease timer and start value.
 */
using UnityEngine;

public class MonolithIncorporealHandler : MonoBehaviour
{
	private MobileInstance mobileInstance;

	private Renderer[] renderers;

	[SerializeField]
	private float currentRatio;

	[SerializeField]
	private float lerpedRatio;

	[SerializeField]
	private float desiredRatio;

	[SerializeField]
	private float t;

	private int incorporealRatioId;

	private Animator myAnimator;

	private void OnEnable()
	{
		// Start fills this field after the first OnEnable, so this only runs on a re-enable.
		if (!(mobileInstance == null))
		{
			if (mobileInstance.StatValues.ContainsKey("Ratio"))
			{
				CapRatio((float)mobileInstance.StatValues["Ratio"].CurrentValue);
			}
		}
	}

	private void Start()
	{
		mobileInstance = GetComponent<MobileInstance>();
		renderers = GetComponentsInChildren<Renderer>();
		myAnimator = base.transform.Find("Model").GetComponent<Animator>();
		incorporealRatioId = Shader.PropertyToID("_IncorporealRatio");
		if (mobileInstance != null && mobileInstance.StatValues.ContainsKey("Ratio"))
		{
			CapRatio((float)mobileInstance.StatValues["Ratio"].CurrentValue);
		}
	}

	private void Update()
	{
		if (!(mobileInstance == null) && mobileInstance.StatValues.ContainsKey("Ratio"))
		{
			desiredRatio = (float)mobileInstance.StatValues["Ratio"].CurrentValue;
			// Beyond 0.01 of the eased value, keep easing; once close, snap so later changes ease
			// from here.
			if (desiredRatio - lerpedRatio > 0.01f || desiredRatio - lerpedRatio < -0.01f)
			{
				UpdateRatio();
			}
			else if (desiredRatio - currentRatio > 0.01f || desiredRatio - currentRatio < -0.01f)
			{
				CapRatio(desiredRatio);
			}
		}
	}

	private void UpdateRatio()
	{
		// At half speed, a full ease takes about two seconds; Lerp clamps t above 1.
		t += Time.deltaTime * 0.5f;
		lerpedRatio = Mathf.Lerp(currentRatio, desiredRatio, t);
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material.SetFloat(incorporealRatioId, lerpedRatio);
		}
	}

	private void CapRatio(float ratio)
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material.SetFloat(incorporealRatioId, ratio);
		}
		t = 0f;
		currentRatio = ratio;
	}

	private void NotifyObjectPropertyChanged(object[] paramArray)
	{
		// Element 0 is the property name and element 1 its boolean value.
		if ((string)paramArray[0] != "EndTurn")
		{
			return;
		}
		bool flag = (bool)paramArray[1];
		if ((bool)myAnimator)
		{
			myAnimator.SetBool("EndTurn", flag);
			return;
		}
		// Looks up the animator again if it is missing.
		myAnimator = base.transform.Find("Model").GetComponent<Animator>();
		if ((bool)myAnimator)
		{
			myAnimator.SetBool("EndTurn", flag);
		}
	}
}
