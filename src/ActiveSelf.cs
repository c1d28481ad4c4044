/*
 * Reactivates, on each enable, every GameObject whose Transform was cached in Awake, its own
 * included.
 */
using UnityEngine;

public class ActiveSelf : MonoBehaviour
{
    private Transform[] childTransforms;

    private void OnEnable()
    {
        for (int i = 0; i < this.childTransforms.Length; i++)
        {
            this.childTransforms[i].gameObject.SetActive(true);
        }
        print(this.childTransforms.Length + "@@@@@@@");
    }

    private void Awake()
    {
        // Awake runs before the first OnEnable, so the array is filled in time; children inactive
        // at this point are left out.
        this.childTransforms = base.GetComponentsInChildren<Transform>();
    }
}
