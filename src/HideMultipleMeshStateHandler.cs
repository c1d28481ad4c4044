/*
 * Shows or hides a set of GameObjects based on an integer visual state passed through
 * UpdateVisualState. State 0 activates each non-null entry and state 1 deactivates it, and a
 * parent ClientObject's collision is switched to match. The last state is kept, so repeating a
 * value does nothing.
 */
using UnityEngine;

public class HideMultipleMeshStateHandler : MonoBehaviour, IVisualStateTarget
{
    public GameObject[] HideMesh;
    /// <summary>
    /// Starts at 0, so a first call with state 0 is skipped and the objects keep their scene
    /// activation.
    /// </summary>
    int _curState;

    public void UpdateVisualState(int state)
    {
        SetVisualState(state);
    }

    private void SetVisualState(int state)
    {
        if (state != _curState)
        {
            ClientObject clientObject = this.gameObject.GetComponentInParent<ClientObject>();
            // Collision changes only for a parent ClientObject with a nonzero PermanentId;
            // otherwise only the meshes change.
            bool hasPermanentId = clientObject != null && clientObject.PermanentId != 0;
            switch (state)
            {
                case 0:
                    foreach (var _tempObject in HideMesh)
                    {
                        if (_tempObject != null)
                        {
                            _tempObject.SetActive(true);
                        }
                        else
                        {
                            // A null entry is logged and skipped, and the remaining entries are
                            // still processed.
                            Debug.LogError("Invalid HideMesh on object " + this.gameObject.name);
                        }
                    }
                    if (hasPermanentId) clientObject.SetCollisionEnabled(true);
                    break;
                case 1:
                    foreach (var _tempObject in HideMesh)
                    {
                        if (_tempObject != null)
                        {
                            _tempObject.SetActive(false);
                        }
                        else
                        {
                            Debug.LogError("Invalid HideMesh on object " + this.gameObject.name);
                        }
                    }
                    if (hasPermanentId) clientObject.SetCollisionEnabled(false);
                    break;
            }
            // Also stored for values other than 0 or 1, which change nothing, so a later 0 or 1 is
            // applied again.
            _curState = state;
        }
    }
}
