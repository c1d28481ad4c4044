/*
 * Scrolls the bump map and height offset each step, fading alpha in over the first 0.3 and out
 * past 0.7, then destroys the object at offset 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterWaveUvAnimation : MonoBehaviour
{

    // Texture animation

	// Scrolling speed

	public float speed = 1.0f;

	// Frame per second
	// (actually "scroll" per second but meh .. )

	public int fps = 30;

    public Color color;

    Material mat;

	float offsetX;
    float offsetY;
	float val;

    void Start ()
	{
		
        mat = GetComponent<Renderer>().material;
        // With speed 1 and fps 30, each step adds about 0.033, so the wave lasts about 30 steps
        // (one second).
        val = (1.0f / fps) * speed;

        StartCoroutine(updateTiling());


    }
	IEnumerator updateTiling()
	{
		while (true)
		{
			offsetY += val;
			offsetX += val;
			if(offsetY >= 1)
			{
				// Destroy is deferred to the frame's end, so this step still updates the material.
				Destroy(gameObject);
			}
			Vector2 offset = new Vector2(0, offsetY);
			mat.SetTextureOffset("_BumpMap", offset);
			mat.SetFloat("_OffsetYHeightMap", offsetY);

			if (offsetY < 0.3f)
			{
				mat.SetColor("_Color", new Color(color.r, color.g, color.b, offsetY/0.3f));
			}
			if (offsetY > 0.7f)
			{
				// At offsetY 0.85, alpha is 0.15/0.3 = 0.5.
				mat.SetColor("_Color", new Color(color.r, color.g, color.b, (1- offsetY) / 0.3f));
			}
			yield return new WaitForSeconds(1f / fps);
		}
	}
}
