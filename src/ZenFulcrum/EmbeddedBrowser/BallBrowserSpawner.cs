using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
/// <summary>Can be attached to a browser to make it do things when spawning ball browsers</summary>
[RequireComponent(typeof(Browser))]
public class BallBrowserSpawner : MonoBehaviour, INewWindowHandler {

	/// <summary>The size of the resulting balls.</summary>
	public float size;

	/// <summary>Attaches the custom new window handler to make the browser spawn custom windows.</summary>
	public void Start() {
		// Pages that open new windows then come to CreateBrowser instead of the default handling.
		GetComponent<Browser>().SetNewWindowHandler(Browser.NewWindowAction.NewBrowser, this);
	}

	/// <summary>The transform that specifies where the ball browsers should spawn from.</summary>
	public Transform spawnPosition;

	/// <summary>Handles the creation of new windows for this browser by spawning a ball browser.</summary>
	public Browser CreateBrowser(Browser parent) {
		// The primitive already has a collider; the Rigidbody makes the ball fall and roll.
		GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		obj.AddComponent<Rigidbody>();

		obj.transform.localScale = new Vector3(size, size, size);


		//dodge other new windows
		obj.transform.position = spawnPosition.position + Vector3.one * UnityEngine.Random.value * .01f;

		var browser = obj.AddComponent<Browser>();
		browser.UIHandler = null; //killing this will keep scroll bars from showing up
		// The texture is always 110x110, whatever the ball size.
		browser.Resize(110, 110);
		return browser;
	}
}
} //ns ZenFulcrum.EmbeddedBrowser
