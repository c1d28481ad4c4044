/*
 * Attaches a float minimum, set once at construction, to a field as Unity property metadata.
 */
using UnityEngine;

public sealed class MinimumValueAttribute : PropertyAttribute
{
    public readonly float MinValue;

    public MinimumValueAttribute(float minValue)
    {
        this.MinValue = minValue;
    }

}
