/*
 * A marker attribute that holds no data, so putting it on a field carries all its meaning.
 */
using UnityEngine;

public sealed class ReadOnlyAttribute : PropertyAttribute
{

    public ReadOnlyAttribute()
    {
    }
}
