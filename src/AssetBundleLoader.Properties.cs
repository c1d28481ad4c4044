/*
 * Exposes the loader's record dictionary and a readiness check.
 */
using System.Collections.Generic;

public partial class AssetBundleLoader
{
	public Dictionary<string, SceneRecord> Entries
	{
		get
		{
			return this.bundlesByName;
		}
	}

	public bool IsReady
	{
		get
		{
			// Ready needs an empty queue and Phase exactly 1f.
			return this.QueuedCount == 0 && this.Phase == 1f;
		}
	}
}
