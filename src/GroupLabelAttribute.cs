/*
 * Attaches a label string and a collapsible flag to a field as Unity property metadata; the flag
 * defaults to false and can be set as a named argument.
 */
using UnityEngine;

public sealed class GroupLabelAttribute : PropertyAttribute
{
    /// <summary>
    /// 展示内容
    /// </summary>
    public readonly string Label;

    public bool IsCollapsible = false;

    public GroupLabelAttribute(string label)
    {
        this.Label = label;
    }
}
