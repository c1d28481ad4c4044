using UnityEngine;

public class SetAnimationFromObjectProperty : MonoBehaviour
{
	private void NotifyObjectPropertyChanged(object[] parameters)
	{
		// Expects at least two string parameters: the property name first, then its value.
		string propertyName = (string) parameters[0];
		string propertyValue = (string) parameters[1];
		if (propertyName == "AnimationParameter")
		{
			//
			// Find our Animation component and use its component methods to set values.
			//
			Animation animationComponent = base.gameObject.GetComponentInChildren<Animation>();
			// Rewinding first makes the clip restart from the beginning on every change.
			animationComponent["value"].time = 0f;
			animationComponent.Play("value");
		}
	}
}
