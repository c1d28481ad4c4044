/*
 * Shows only the mesh at the index matching the requested state and hides the others; a state
 * outside the array hides all of them.
 */
using UnityEngine;

public class AlternateMeshStateHandler : MonoBehaviour, IVisualStateTarget
{
	public GameObject[] StateMeshes;

	private int currentState;

	public void UpdateVisualState(int state)
	{
		this.SetVisualState(state);
	}

	private void SetVisualState(int state)
	{
		// Toggling is skipped for a repeated state; since currentState starts at 0, an initial
		// request for state 0 changes nothing.
		if (state != this.currentState)
		{
			for (int i = 0; i < this.StateMeshes.Length; i++)
			{
				if (this.StateMeshes[i] != null)
				{
					if (state == i)
					{
						this.StateMeshes[i].SetActive(true);
					}
					else
					{
						this.StateMeshes[i].SetActive(false);
					}
				}
			}
		}
		this.currentState = state;
	}
}
