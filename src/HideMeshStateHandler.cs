/*
 * Shows or hides a mesh for an integer visual state (0 shows it, 1 hides it) and, when the parent
 * object has a nonzero permanent id, adds or clears its collision entries to match.
 */
using UnityEngine;

public class HideMeshStateHandler : MonoBehaviour, IVisualStateTarget
{
    public GameObject HideMesh;

    public void UpdateVisualState(int state) { SetVisualState(state); }

    private void SetVisualState(int state)
    {
        var clientObject = base.gameObject.GetComponentInParent<ClientObject>();
        bool isPermanent = clientObject != null && clientObject.PermanentId != 0;

        // A repeated state does nothing, so collision entries are not added twice.
        if (currentState != state)
        {
            switch (state)
            {
                case 0:
                    HideMesh.SetActive(true);
                    if (isPermanent)
                        ClientObjectManager.Instance.AddPermanentObjectCollisionEntries(clientObject);
                    break;
                case 1:
                    HideMesh.SetActive(false);
                    if (isPermanent)
                        ClientObjectManager.Instance.ClearCollisionEntriesForPermanentObject(clientObject);
                    break;
            }
            currentState = state;
        }
    }

    /// <summary>
    /// Starts at 0, so a first call with state 0 changes nothing.
    /// </summary>
    private int currentState;
}
