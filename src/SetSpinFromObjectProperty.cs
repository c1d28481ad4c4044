/// <summary>
/// Jumps a child Animator to a point in its animation whenever the "AnimationParamater" property
/// changes.
/// </summary>
public class SetSpinFromObjectProperty : UnityEngine.MonoBehaviour
{
	private void NotifyObjectPropertyChanged(object[] APMFJEPKMKC)
	{
		if ((string)APMFJEPKMKC[0] == "AnimationParamater") {
			double num = (double)APMFJEPKMKC[1];
			UnityEngine.Animator componentInChildren = base.gameObject.GetComponentInChildren<UnityEngine.Animator>();
			// For example, a value of 180 gives 180 / 60 / 6 = 0.5 normalized time.
			componentInChildren.Play(0, -1, (float)(num / 60) / 6f);
		}
	}

	public SetSpinFromObjectProperty()
	{
	}
}
