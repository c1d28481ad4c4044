using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
/// <summary>Attaches onLoad and onFetchError events to a browser that show an explanation page when a page is not found</summary>
[RequireComponent(typeof(Browser))]
public class ExplainUnzip : MonoBehaviour {

	/// <summary>Gets the browser and attaches it's onLoad and onFetchEvent</summary>
	public void Start() {
		Browser browser = GetComponent<Browser>();
		browser.onLoad += data => {
			// Only 404 responses swap in the explanation page.
			if ((int)data["status"] != 404) return;
			browser.LoadHTML(Resources.Load<TextAsset>("ExplainUnzip").text);
			if (HUDManager.Instance) HUDManager.Instance.Pause();
			// Set after Pause, so the time scale ends at 1 whatever Pause changed.
			Time.timeScale = 1;
		};
		browser.onFetchError += data => {
			if ((string)data["error"] != "ERR_ABORTED") return;

			browser.QueuePageReplacer(() => { /* do nothing */ }, 1f);
		};
	}
}
} //ns ZenFulcrum.EmbeddedBrowser
