/*
 * Removes its GameObject deadTime seconds after this component awakens.
 */
using UnityEngine;

public class FTME03_DeadTime : MonoBehaviour
{
    public float deadTime;

	void Update()
	{}

	void Awake()
	{
		// Later changes to deadTime have no effect.
		Destroy(this.gameObject, deadTime);
	}

}
