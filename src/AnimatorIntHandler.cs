/*
 * Sets an Animator's "FillPercent" integer from a serialized table, indexed by the incoming visual
 * state.
 */
using UnityEngine;

public class AnimatorIntHandler: MonoBehaviour, IVisualStateTarget
{
	private Animator m_Animator;

	[SerializeField]
	private int[] animationIntStates;

	private void Start()
	{
		m_Animator = GetComponent<Animator>();
	}

	public void UpdateVisualState(int aVisualState)
	{
		// Null until Start runs, or if the object has no Animator.
		if (m_Animator == null)
			return;
		// States count from 1, so state 3 reads index 2; zero or negative states use index 0.
		int state = Mathf.Max(aVisualState - 1, 0);
		m_Animator.SetInteger("FillPercent", animationIntStates[state]);
	}
}
