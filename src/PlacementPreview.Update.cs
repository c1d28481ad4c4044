/*
 * Each frame, places the preview instance where a ray through the mouse cursor meets a surface.
 */
using UnityEngine;

public partial class PlacementPreview : MonoBehaviour
{
	private void Update()
	{
		RaycastHit hit;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, PositionConverter.SurfaceFilter.All);
		previewInstance.transform.localPosition = hit.point;
	}
}
