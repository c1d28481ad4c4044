/*
 * Reports the MegaSplat texture mask's type, ID string and display name through IMaskTypeProvider.
 */
using System;

public class MegaSplatMaskTypeProvider : IMaskTypeProvider
{
	public Type GetMaskType()
	{
		return typeof(AwesomeTechnologies.Vegetation.MegaSplatTextureMask);
	}

	public string GetTextureMaskTypeID()
	{
		return "VS_MegsSplatControl";
	}

	public string GetMaskTypeName()
	{
		return "Mega Splat Control Mask";
	}
}
