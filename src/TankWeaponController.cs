/*
 * Fires a projectile from the nozzle on a Space press, using the attached animation's playback as
 * a cooldown between shots.
 */
using UnityEngine;

public class TankWeaponController : MonoBehaviour
{
    Animation fireAnimation;

    public TankProjectile ProjectilePrefab;
    public Transform Nozzle;

    private void Awake()
    {
        fireAnimation = GetComponent<Animation>();
    }

    void Update()
    {
        // A Space press made while the animation is still playing is dropped rather than queued.
        if (!fireAnimation.isPlaying)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                fireAnimation.Play();
                Instantiate(ProjectilePrefab, Nozzle.position, Nozzle.rotation);
            }
        }
    }
}
