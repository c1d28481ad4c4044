using UnityEngine;

public class SaveAnimationState : MonoBehaviour
{
	
	public string savedAnimationState = "";
	private string debugLog = "";
	private string triesInfo = "";
	
	// A reference to this GameObject's Animator.
	private Animator animator;
	// A reference to this GameObject's DynamicObject, so we can query object properties.
	private DynamicObject dynamicObject;
	private int tries;
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		debugLog = "";
		debugLog += "OnEnable()\n";
		// Re-enabling restarts the retry budget so the saved state is replayed again.
		tries = 0;
	}
	
	void OnDisable()
	{
		if (dynamicObject)
		{
			object stateProperty = dynamicObject.GetObjectProperty("AnimationState");
			// Stored on disable so the state is kept even when the property is missing (empty
			// string).
			savedAnimationState = (stateProperty != null ? ((string) stateProperty) : "");
		}
	}

	void Update()
	{
		// Polling stops once tries exceeds 50; a successful replay sets it to 51 so later frames
		// do nothing.
		if (tries > 50)
		{
			return;
		}
		SetAnimatorIfValid();
	}
	
	//
	// TryGet the Animator and DynamicObject components.
	//
	private bool IsValid()
	{
		if (!animator)
		{
			animator = GetComponentInChildren<Animator>();
			debugLog += "Animator GET\n";
		}
		if (TryGetComponent<DynamicObject>(out dynamicObject))
		{
			debugLog += "DynamicObj GET\n";
		}
		debugLog = debugLog + "Is Valid? " + (animator && (bool) dynamicObject).ToString() + "\n";
		return animator && (bool) dynamicObject;
	}

	//
	// First, set the state from the "AnimationState" object property.
	//
	void SetAnimatorIfValid()
	{
		if (IsValid())
		{
			object stateProperty = dynamicObject.GetObjectProperty("AnimationState");
			debugLog = debugLog + "StateProp -> " + (string) stateProperty + "\n";
			savedAnimationState = stateProperty != null ? ((string) stateProperty) : string.Empty;
			animator.Play(savedAnimationState);
			debugLog = debugLog + "State Played " + savedAnimationState + "\n";
			triesInfo = "after " + tries.ToString() + " tries";
			// Forcing 51 here, plus the increment below, ends polling right after the state is
			// played.
			tries = 51;
		}
		tries++;
	}
}
