/*
 * Holds one scene entry's name, path, source, label, priority and asset bundle, and can be built
 * from a TargetReference.
 */
using UnityEngine;

public class SceneRecord
{
	public string Name; 
	public string Path; 
	/// <summary>
	/// Scene has underlying value 0 and ClientObjects 1, so a numeric Scope maps onto them
	/// directly.
	/// </summary>
	public enum RecordSource
	{
		Scene, ClientObjects
	} 
	public RecordSource Source; 

	public string Label; 
	public int Priority; 
	public AssetBundle Bundle; 

	internal static SceneRecord CreateFromServerData(TargetReference data)
	{
		return new SceneRecord
		{
			Name = data.Path,
			Path = data.Name,
			Source = (RecordSource)data.Scope
		};
	}
}
