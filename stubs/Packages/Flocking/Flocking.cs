// Stand-in for the flocking birds asset: no birds are simulated; the controller holds its bird count.
using System.Collections;
using UnityEngine;

public class FlockChild : MonoBehaviour
{
    public void Wander(float delay)
    {
    }
}

public class FlockController : MonoBehaviour
{
    public int _childAmount;

    public void destroyBirds()
    {
        _childAmount = 0;
    }
}

public class LandingSpotController : MonoBehaviour
{
    public void ScareAll()
    {
    }

    public void LandAll()
    {
    }

    public IEnumerator InstantLand(float delay)
    {
        yield return new WaitForSeconds(delay);
        LandAll();
    }
}
