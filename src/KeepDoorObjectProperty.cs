/*
 * Keeps a door's Animation in step with a string "DoorState" property. Start reads the stored
 * value from the DynamicObject, and NotifyObjectPropertyChanged handles later changes. Both route
 * through UpdateState, which picks a clip and either plays it from the start or holds it still on
 * its first frame.
 */
using UnityEngine;

public class KeepDoorObjectProperty : MonoBehaviour
{
	private Animation doorAnimation;

	private void NotifyObjectPropertyChanged(object[] args)
	{
		string text = (string)args[0];
		// A non-string value becomes null here, which matches no state, so UpdateState changes
		// nothing.
		string state = args[1] as string;
		if (text == "DoorState")
		{
			UpdateState(state);
		}
	}

	private void UpdateState(string state)
	{
		// Cached on first use, since either caller may run first.
		if (doorAnimation == null)
		{
			doorAnimation = GetComponent<Animation>();
		}
		if (state == "Default")
		{
			// Speed 0 at time 0 holds the clip on its first frame rather than playing it; "Open"
			// does the same with the close clip.
			doorAnimation["KeepWoodDoorOpen"].speed = 0f;
			doorAnimation["KeepWoodDoorOpen"].time = 0f;
			doorAnimation.Play("KeepWoodDoorOpen");
		}
		else if (state == "Impact1" || state == "Impact2")
		{
			doorAnimation["KeepWoodDoorImpact"].speed = 1f;
			doorAnimation["KeepWoodDoorImpact"].time = 0f;
			doorAnimation.Play("KeepWoodDoorImpact");
		}
		else if (state == "Destroy")
		{
			doorAnimation["KeepWoodDoorOpen"].speed = 1f;
			doorAnimation["KeepWoodDoorOpen"].time = 0f;
			doorAnimation.Play("KeepWoodDoorOpen");
		}
		else if (state == "Repair")
		{
			doorAnimation["KeepWoodDoorClose"].speed = 1f;
			doorAnimation["KeepWoodDoorClose"].time = 0f;
			doorAnimation.Play("KeepWoodDoorClose");
		}
		else if (state == "Open")
		{
			doorAnimation["KeepWoodDoorClose"].speed = 0f;
			doorAnimation["KeepWoodDoorClose"].time = 0f;
			doorAnimation.Play("KeepWoodDoorClose");
		}
	}

	private void Start()
	{
		DynamicObject val = GetComponent<DynamicObject>();
		if (val != null)
		{
			// Sets up the door from the stored state so it matches before any change notification
			// arrives.
			string objectProperty = val.GetObjectProperty<string>("DoorState");
			UpdateState(objectProperty);
		}
	}
}
