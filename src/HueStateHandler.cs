using UnityEngine;

public class HueStateHandler : MonoBehaviour, IVisualStateTarget
{
    public int[] Hues;
    public GameObject HueObject;

    private Renderer[] rendererComponents;

    private int CurrentHue;

    public void UpdateVisualState(int state)
    {
       SetVisualState(state);
    }
    void Awake()
    {
        // Renderers are collected once here, so children added to HueObject later are not
        // recolored.
        rendererComponents = HueObject.GetComponentsInChildren<Renderer>();
    }
    private void SetHue(GameObject go, int hue)
    {
        foreach (var rendererComponent in rendererComponents)
        {
            // Unity's material property gives each renderer its own material copy, so only these
            // renderers change.
            rendererComponent.material.SetInt("_Hue", hue);
        }
    }

    void SetVisualState(int state)
    {
        // Only indexes below Hues.Length pass; CurrentHue starts at 0, so a first state 0 is skipped.
        if (state != CurrentHue && HueObject != null && Hues.Length > state)
        {
            SetHue(HueObject, Hues[state]);
            // Remembering the state means a repeat call with the same index skips every material
            // write.
            CurrentHue = state;
        }
    }
}
