/*
 * Lowers the parent 1000 units below its recorded position in Start, then raises it by a halving
 * step each frame until the step drops to 0.1 or less, after which the parent is set back to that
 * position.
 */
using UnityEngine;

public class ComeDownFromSky : MonoBehaviour
{
    private Vector3 originalPosition;

	private double heightToReduce = 1000.0;

	private void Update()
	{
		if (heightToReduce > 0.1)
		{
			// Steps run 500, 250, 125 and so on; after 14 frames the step is about 0.06 and the
			// rises total about 999.94, so the last bit comes from the snap below.
			heightToReduce /= 2.0;
			Debug.Log((object)("heightToReduce is " + heightToReduce));
			Debug.Log((object)("position is " + base.gameObject.transform.parent.transform.position));
			base.gameObject.transform.parent.transform.position += new Vector3(0f, (float)heightToReduce, 0f);
		}
		else
		{
			// Runs every later frame, so the parent stays pinned to the recorded position.
			base.gameObject.transform.parent.position = originalPosition;
		}
	}

	private void Start()
	{
		// Recorded before the offset below so Update can restore the exact starting position.
		originalPosition = base.gameObject.transform.parent.position;
		base.gameObject.transform.parent.transform.position -= new Vector3(0f, (float)heightToReduce, 0f);
	}
}
