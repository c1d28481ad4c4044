// Stand-in for the KriptoFX effect pack's EffectSettings: holds the source, target and motion values the game sets; a collision hides the effect, raises EffectDeactivated and removes it after DestroyTimeDelay. Nothing is drawn.
using System;
using UnityEngine;

public class CollisionEventArgs : EventArgs
{
}

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
    public GameObject Source;
    public bool IsHomingMove;
    public float MoveSpeed;
    public float DestroyTimeDelay = 10f;
    public bool IsVisible = true;

    public event EventHandler EffectDeactivated;

    public void OnCollisionHandler(CollisionEventArgs e)
    {
        if (!IsVisible)
        {
            return;
        }
        IsVisible = false;
        EffectDeactivated?.Invoke(this, EventArgs.Empty);
        Destroy(gameObject, DestroyTimeDelay);
    }
}

public class FadeInOutShaderColor : MonoBehaviour
{
    public float FadeInSpeed;
    public float FadeOutSpeed;
    public float FadeOutDelay;
}

public class LineRendererFadeInOut : MonoBehaviour
{
    public float FadeInSpeed;
    public float FadeOutSpeed;
    public float FadeOutDelay;

    public void Init()
    {
    }
}

// Hue helpers of the older ME_ pack.
public static class HueColorUtility
{
    public struct HSV
    {
        public float H;
        public float S;
        public float V;
    }

    public static HSV ColorToHSV(Color color)
    {
        HsvColorHelper.HSV hsv = HsvColorHelper.ColorToHSV(color);
        return new HSV { H = hsv.h, S = hsv.s, V = hsv.v };
    }

    public static void ChangeObjectColorByHUE(GameObject go, float hue)
    {
    }
}

// Hue helpers of the RFX4 pack; colours are not rendered, so re-tinting changes nothing.
public static class HsvColorHelper
{
    public struct HSV
    {
        public float h;
        public float s;
        public float v;
    }

    public static HSV ColorToHSV(Color color)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        float delta = max - min;
        float h = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
            {
                h = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                h = 2f + (color.b - color.r) / delta;
            }
            else
            {
                h = 4f + (color.r - color.g) / delta;
            }
            h /= 6f;
            if (h < 0f)
            {
                h += 1f;
            }
        }
        return new HSV { h = h, s = max > 0f ? delta / max : 0f, v = max };
    }

    public static void ChangeObjectColorByHUE(GameObject go, float hue)
    {
    }
}
