using UnityEngine;

public class SetAnimationFromObjectProperty : MonoBehaviour
{
	private void NotifyObjectPropertyChanged(object[] parameters)
	{
		// The property name first, then its value.
		string propertyName = (string) parameters[0];
		string propertyValue = parameters[1] as string;
		if (propertyName == "AnimationParameter")
		{
			//
			// Find our Animation component and use its component methods to set values.
			//
			Animation animationComponent = base.gameObject.GetComponentInChildren<Animation>();
			// Rewinding first makes the clip restart from the beginning on every change.
			animationComponent[propertyValue].time = 0f;
			animationComponent.Play(propertyValue);
		}
	}
}
