/*
 * Unity component that holds a strength value other scripts or the Inspector can set.
 */
using UnityEngine;

public class ScreenEffect : MonoBehaviour
{
    public void UpdateStrength()
    {
    }

    /// <summary>
    /// Being public, Unity serializes this field and shows it in the Inspector.
    /// </summary>
    public double strength;
}
