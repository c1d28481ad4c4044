/*
 * Each frame, holding W sets the camera animator's Running flag and moves the object forward, and
 * holding space sets the weapon animator's Fire flag.
 */
using UnityEngine;

public class FPSController : MonoBehaviour
{
    public Animator CamAnimator;
    public Animator WeaponAnimator;
    public float moveSpeed;

    void Start(){}

    // Update is called once per frame
    void Update()
    {
        CamAnimator.SetBool("Running",Input.GetKey("w"));
        WeaponAnimator.SetBool("Fire",Input.GetKey("space"));


        if (Input.GetKey("w"))
        {
            // Multiplying by Time.deltaTime makes moveSpeed units per second, so a moveSpeed of 5
            // moves 5 units each second at any frame rate.
            transform.position = transform.position + transform.forward * moveSpeed * Time.deltaTime;
        }
   }
        
}
