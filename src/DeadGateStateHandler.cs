/*
 * Shows a count of visual states by activating the first meshes in StateMeshes and hiding the
 * rest, with UpdateVisualState passing the count through.
 */
using UnityEngine;

public class DeadGateStateHandler : MonoBehaviour, IVisualStateTarget
{
	public UnityEngine.GameObject[] StateMeshes;

	private int currentState;

	private void SetVisualState(int state)
	{
		if (state != currentState)
		{
			for (int i = 0; i < StateMeshes.Length; i++)
			{
				if (StateMeshes[i] != null)
				{
					// State 2 shows meshes 0 and 1 and hides the others.
					if (i < state)
					{
						StateMeshes[i].SetActive(value: true);
					}
					else
					{
						StateMeshes[i].SetActive(value: false);
					}
				}
			}
		}
		currentState = state;
	}

	public void UpdateVisualState(int state)
	{
		SetVisualState(state);
	}
}
