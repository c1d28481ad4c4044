/*
 * Shows or hides a pentagram effect and two ground-effect animators in response to integer states
 * passed to UpdateVisualState. A pentagram instance is spawned as a child at start, destroyed on
 * state 1 and respawned on state 0, while lastState filters out repeated states.
 */
using UnityEngine;

public class PentagramAnimationVisualStateHandler : MonoBehaviour, IVisualStateTarget
{
    public GameObject PentagramEffectPrefab;
    public Animator GroundEffectAnimation1;
    public Animator GroundEffectAnimation2;

    private GameObject CurrentPentagram;
    /// <summary>
    /// Starts at 0, so a first update with 0 does nothing; Start has already spawned the pentagram
    /// for that case.
    /// </summary>
    private int lastState;

    void Start()
    {
        CreatePentagram();
    }

    private void CreatePentagram()
    {
        if (CurrentPentagram == null)
        {
            CurrentPentagram = Instantiate(PentagramEffectPrefab);
            CurrentPentagram.transform.parent = transform;
            // Parenting comes first, so the zero local position puts the effect at this object's
            // origin.
            CurrentPentagram.transform.localPosition = Vector3.zero;
        }
    }

    public void UpdateVisualState(int newState)
    {
        SetVisualState(newState);
    }

    private void SetVisualState(int newState)
    {
        if (newState != lastState)
        {
            switch (newState)
            {
                case 0:
                    Debug.Log("Pentagram Visual State 0: Activating Pentagram, Showing Ground Effects");
                    CreatePentagram();
                    GroundEffectAnimation1.SetBool("Visible", true);
                    GroundEffectAnimation2.SetBool("Visible", true);
                    break;
                case 1:
                    Debug.Log("Pentagram Visual State 1: Deactivating Pentagram, Hiding Ground Effects");
                    if (CurrentPentagram != null)
                    {
                        Destroy(CurrentPentagram);
                    }
                    GroundEffectAnimation1.SetBool("Visible", false);
                    GroundEffectAnimation2.SetBool("Visible", false);
                    break;
            }
            // Also recorded for values with no case, so after an update with 5, a following 0 or 1
            // is applied again.
            lastState = newState;
        }
    }
}
