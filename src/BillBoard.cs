using UnityEngine;

public class BillBoard : MonoBehaviour {
	void Update () {
		// Copies the camera's rotation each frame so the object stays parallel to the view.
		this.transform.rotation = Camera.main.transform.rotation;
	}

	// Use this for initialization
	void Start () {
	
	}
}
