using UnityEngine;

namespace GlobalSnowEffect
{
public class SimpleForce : MonoBehaviour
{	
    Rigidbody rb;// had to do because of "wouldnt add physics"

    public float speed = 5.0f; // how hard the spehere is puched away

    void Start(){
		rb = GetComponent<Rigidbody>();// had to do because of "wouldnt add physics"
        }
    /// <summary>
    /// An impulse is added every physics step while held, so total push scales with the fixed
    /// timestep.
    /// </summary>
    void FixedUpdate()
	{//use fixed update for movement input
        Vector3 dir = Vector3.zero;
		// Only one key counts per step: A beats D, W, S, then Space.
		if (Input.GetKey(KeyCode.A)){
			dir = -Camera.main.transform.right;
			dir.y = 0f;
		}else if(Input.GetKey(KeyCode.D)){
			dir = Camera.main.transform.right;
			dir.y = 0f;
		}else if(Input.GetKey(KeyCode.W)){
			dir = Camera.main.transform.forward;
			dir.y = 0f;
		}else if(Input.GetKey(KeyCode.S)){
			dir = -Camera.main.transform.forward;
			dir.y = 0f;
		}else if(Input.GetKey(KeyCode.Space)){
			dir = UnityEngine.Vector3.up;		
		}
		// Normalizing after flattening keeps push strength equal at any camera pitch; no key
		// pushes nothing, and W/S also push nothing when the camera looks straight down.
		rb.AddForce(dir.normalized * speed, ForceMode.Impulse);
		 
	}
}
}
