/*
 * Shows a child visual only while the client object manager reports no-draws enabled, and hides it
 * otherwise.
 */
using UnityEngine;

public class NoDraw : MonoBehaviour
{
	public Transform VisualTrans;

	private void Start()
	{
		if (this.VisualTrans == null)
		{
			this.VisualTrans = base.transform.GetChild(0);
		}
		this.UpdateVisibility();
	}

	public void UpdateVisibility()
	{
		// A missing manager counts as disabled, so the visual stays hidden.
		if (ClientObjectManager.Instance != null && ClientObjectManager.Instance.NoDrawsEnabled)
		{
			this.VisualTrans.gameObject.SetActive(true);
			return;
		}
		this.VisualTrans.gameObject.SetActive(false);
	}
}
