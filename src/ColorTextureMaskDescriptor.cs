/*
 * Implements IMaskTypeProvider for ColorTextureMask by returning fixed values: a display name, the
 * mask's Type, and a string ID.
 */
using System;

public class ColorTextureMaskDescriptor : IMaskTypeProvider
{
    public string GetMaskTypeName()
    {
        return "Color Texture Mask";
    }
    public System.Type GetMaskType()
    {
        return typeof(AwesomeTechnologies.Vegetation.ColorTextureMask);
    }
    public string GetTextureMaskTypeID()
    {
        return "VS_ColorTextureMask";
    }
}
