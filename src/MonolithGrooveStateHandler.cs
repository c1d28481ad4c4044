/*
 * Caches the Animator and child mesh renderers at Start, then turns visual-state event ids into
 * animations: 1 plays Deactivate and 2 plays Activate.
 */
using UnityEngine;

public class MonolithGrooveStateHandler : MonoBehaviour, IVisualStateTarget
{
    private MeshRenderer[] _meshes;
    private Animator _animator;

    private void Start()
    {
        _animator = GetComponent<Animator>();
        _meshes = GetComponentsInChildren<MeshRenderer>();
    }

    public void UpdateVisualState(int evt_id)
    {
        // Ignores events that arrive before Start runs or when no Animator is attached.
        if (_animator == null) return;
        // Any other id leaves the animation unchanged.
        switch (evt_id)
        {
            case 1:
                _animator.Play("Deactivate");
                break;
            case 2:
                _animator.Play("Activate");
                break;
        }
    }
}
