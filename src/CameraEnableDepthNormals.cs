/*
 * Makes the attached camera also render a depth-and-normals texture, even in the editor.
 */
using UnityEngine;
[ExecuteInEditMode]
public class CameraEnableDepthNormals : MonoBehaviour {

	void OnEnable () {
		GetComponent<Camera>().depthTextureMode = DepthTextureMode.DepthNormals;
	}
}
