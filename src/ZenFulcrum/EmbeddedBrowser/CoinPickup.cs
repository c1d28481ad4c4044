using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
/// <summary>Increments the coin count of PlayerInventory when something that has a PlayerInventory component enters the trigger</summary>
public class CoinPickup : MonoBehaviour {

	/// <summary>The speed at which the coin spins around it's own axis</summary>
	public float spinSpeed = 20;


	/// <summary>Requests a reference to the spinning object mesh to be made whenever the game starts</summary>
	public void Start() {
		// If no child is named "Vis", coinVis stays null and Update throws every frame.
		coinVis = transform.Find("Vis");
	}

	/// <summary>The mesh to be spinned</summary>
	private Transform coinVis;

	/// <summary>Changes the rotation of the mesh of the coin every frame</summary>
	public void Update() {
		// spinSpeed is in degrees per second: at 20 and 60 fps each frame adds a third of a
		// degree.
		coinVis.rotation *= Quaternion.AngleAxis(Time.deltaTime * spinSpeed, Vector3.up);
	}

	/// <summary>Checks wether the object that has entered the trigger has a PlayerInventory component, and loads the browse level if this coin is massive or collects the coin otherwise, destroying itself afterwards</summary>
	public void OnTriggerEnter(Collider other) {
		var player = other.GetComponent<PlayerInventory>();
		if (!player) return;

		if (isMassive) {
			HUDManager.Instance.LoadBrowseLevel(false);
		} else {
			player.AddCoin();
		}
		// Both branches remove the coin, so it is used once either way.
		GameObject.Destroy(gameObject);
	}

	/// <summary>Makes the coin load the browse level instead of collecting the coin</summary>
	public bool isMassive;
}
} //ns ZenFulcrum.EmbeddedBrowser
