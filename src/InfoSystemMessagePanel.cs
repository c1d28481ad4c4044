using UnityEngine;

public class InfoSystemMessagePanel : MonoBehaviour
{
	public UILabel[] Labels;
	int currentIndex = 0;

	public void AddEvent(string message)
	{
		// Steps back one slot with wraparound, so with 4 labels and currentIndex 0, index is 3; an
		// empty Labels array divides by zero.
		int index = (currentIndex + Labels.Length - 1) % Labels.Length;
		int y = 0;
		Labels[index].GBHBIODJFCD = message;
		TweenAlpha tween = Labels[index].GetComponent<TweenAlpha>();
		tween.enabled = true;
		tween.ResetToBeginning();

		for (var i = 0; i < Labels.Length; i += 1)
		{
			// Starts at the newest label, placing it at y 0 and each older one 25 lower.
			var labelIndex = (i + index) % Labels.Length;
			Labels[labelIndex].transform.localPosition =
				new Vector3(0, y, 0);
			y -= 25;

		}
		
		currentIndex = index;
	}
}
