/*
 * Tints a sprite along a color gradient using a 0–1 value from this object's progress bar, or else
 * its sprite fill amount, keeping the sprite's alpha.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Slider Colors")]
public class UISliderColors : MonoBehaviour
{
	public UISprite sprite;

	public Color[] colors = new Color[3]
	{
		Color.red,
		Color.yellow,
		Color.green
	};

	private UIProgressBar mBar;

	private UIBasicSprite mBasicSprite;

	private void Update()
	{
		if (!(sprite == null) && colors.Length != 0)
		{
			float num = (mBar != null) ? mBar.value : mBasicSprite.fillAmount;
			num *= (float)(colors.Length - 1);
			int num2 = Mathf.FloorToInt(num);
			Color white = colors[0];
			if (num2 >= 0)
			{
				if (num2 + 1 < colors.Length)
				{
					// With three colors and a value of 0.75, num is 1.5, so t is 0.5 and the color
					// falls halfway between the second and third entries.
					float t = num - (float)num2;
					white = Color.Lerp(colors[num2], colors[num2 + 1], t);
				}
				else if (num2 < colors.Length)
				{
					white = colors[num2];
				}
				else
				{
					white = colors[colors.Length - 1];
				}
			}
			white.a = sprite.color.a;
			sprite.color = white;
		}
	}

	private void Start()
	{
		mBar = GetComponent<UIProgressBar>();
		mBasicSprite = GetComponent<UIBasicSprite>();
		// Sets the color now instead of waiting for the first frame.
		Update();
	}
}
