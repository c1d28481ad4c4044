/*
 * Reads a BeamLength argument from an effect ID and passes it to SetBeamLength. If the argument
 * does not parse as a float, the object is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class BeamEffect : MonoBehaviour
{
    [SerializeField]
    private UnityEvent OnBeamInit;

    private void InitEffect(string effectNetworkID)
    {
        float value = -1;
        if (float.TryParse(PositionConverter.ExtractEffectArg(effectNetworkID, "BeamLength"), out value))
        {
            SetBeamLength(value);
            return;
        }

        Destroy(gameObject);
    }

	/// <summary>
	/// Does nothing by default; subclasses override it to apply the parsed length.
	/// </summary>
	public virtual void SetBeamLength(float length)
    {

    }
}
