// Stand-in for the Unify-wiki / old Standard Assets scripts the game uses: Messenger<T> listener lists, CameraFade's timed overlay fade, Catmull-Rom path points, and the mouse camera scripts the fly camera switches on and off.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger<T>
{
    private static readonly Dictionary<string, Action<T>> listeners = new Dictionary<string, Action<T>>();

    public static void AddListener(string eventType, Action<T> handler)
    {
        listeners.TryGetValue(eventType, out Action<T> current);
        listeners[eventType] = current + handler;
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        if (listeners.TryGetValue(eventType, out Action<T> current))
        {
            current -= handler;
            if (current == null)
            {
                listeners.Remove(eventType);
            }
            else
            {
                listeners[eventType] = current;
            }
        }
    }
}

// Fades a full-screen overlay colour towards a target over a duration; the overlay itself is not drawn.
public class CameraFade : MonoBehaviour
{
    public Color ScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
    // True while a fade is running.
    public bool KGAFDBFJLIC;
    private Color startColor;
    private Color targetColor;
    private float duration;
    private float elapsed;

    // The overlay colour.
    public Color NKBDBGGMFCB
    {
        get { return ScreenOverlayColor; }
        set { ScreenOverlayColor = value; }
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        if (fadeDuration <= 0f)
        {
            ScreenOverlayColor = newScreenOverlayColor;
            KGAFDBFJLIC = false;
            return;
        }
        startColor = ScreenOverlayColor;
        targetColor = newScreenOverlayColor;
        duration = fadeDuration;
        elapsed = 0f;
        KGAFDBFJLIC = true;
    }

    private void Update()
    {
        if (!KGAFDBFJLIC)
        {
            return;
        }
        elapsed += Time.deltaTime;
        ScreenOverlayColor = Color.Lerp(startColor, targetColor, elapsed / duration);
        if (elapsed >= duration)
        {
            ScreenOverlayColor = targetColor;
            KGAFDBFJLIC = false;
        }
    }
}

public static class CatmullRomSpline
{
    // Points along a Catmull-Rom spline through the given points: slices points per segment, then the last point.
    public static IEnumerable<Vector3> NewCatmullRom(Vector3[] points, int slices, bool loop)
    {
        int count = points.Length;
        if (count < 2)
        {
            foreach (Vector3 point in points)
            {
                yield return point;
            }
            yield break;
        }
        int steps = Math.Max(slices, 1);
        int segments = loop ? count : count - 1;
        for (int i = 0; i < segments; i++)
        {
            Vector3 p0 = points[loop ? (i - 1 + count) % count : Math.Max(i - 1, 0)];
            Vector3 p1 = points[i];
            Vector3 p2 = points[(i + 1) % count];
            Vector3 p3 = points[loop ? (i + 2) % count : Math.Min(i + 2, count - 1)];
            for (int s = 0; s < steps; s++)
            {
                float t = (float)s / steps;
                float t2 = t * t;
                float t3 = t2 * t;
                yield return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
            }
        }
        yield return loop ? points[0] : points[count - 1];
    }
}

public class MouseOrbit : MonoBehaviour
{
}

public class SimpleSmoothMouseLook : MonoBehaviour
{
}
