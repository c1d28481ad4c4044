using UnityEngine;

public class RandomRotateOnStart : MonoBehaviour {

	public Vector3 NormalizedRotateVector = new Vector3(0.0f, 1.0f, 0.0f);

    private Transform myTransform;
    /// <summary>
    /// OnEnable runs before Start on first activation, so this flag skips that call while
    /// myTransform is unset.
    /// </summary>
    private bool started;
    
    void Start() {
        myTransform = transform;
        // Integer Range yields whole degrees from 0 to 359.
        myTransform.Rotate(NormalizedRotateVector*Random.Range(0,360));
        started = true;
    }
    
    void OnEnable() {
        
        if (started) {
            myTransform.Rotate(NormalizedRotateVector * Random.Range(0, 360));
        }
        
    }
}
