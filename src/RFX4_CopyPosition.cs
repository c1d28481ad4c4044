using UnityEngine;

public class RFX4_CopyPosition : MonoBehaviour
{
    public Transform CopiedTransform;
    private Transform mTransform;

    void Start()
    {
        mTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // CopiedTransform must be set; only position follows, rotation and scale stay.
        mTransform.position = CopiedTransform.position;
    }
}
