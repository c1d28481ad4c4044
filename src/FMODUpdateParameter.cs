/*
 * Holds a named FMOD Studio global parameter at 1 while this component exists and sets it back to
 * 0 when it is destroyed.
 */
using UnityEngine;
using FMODUnity;

public class FMODUpdateParameter : MonoBehaviour
{
    public string parameterName;

    void Start()
    {
        if (!string.IsNullOrEmpty(parameterName)) {
            // False keeps the parameter's seek speed, so the change may ramp rather than jump.
            RuntimeManager.StudioSystem.setParameterByName(parameterName, 1f, false);
        }
    }

    void OnDestroy()
    {
        if (!string.IsNullOrEmpty(parameterName)) {
            RuntimeManager.StudioSystem.setParameterByName(parameterName, 0f, false);
        }
    }
}
