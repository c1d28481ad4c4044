/*
 * Keeps scene records both in a first-in, first-out queue and in a dictionary keyed by Path, and
 * records added later join both. Loading is handed to enumerator objects that receive this loader
 * as Owner, and for single-record loads the record as Context. Unloading walks the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public partial class AssetBundleLoader
{
	public float Phase;

	private bool isBusy;

	private Queue<SceneRecord> pendingBundles;

	/// <summary>
	/// Unloading reads this map, not the queue.
	/// </summary>
	private Dictionary<string, SceneRecord> bundlesByName;

	public string BundleSuffix = "";

	public AssetBundleLoader(IEnumerable<SceneRecord> records)
	{
		pendingBundles = new Queue<SceneRecord>(records);
		// Keyed by Path, so two records with the same Path make ToDictionary throw here.
		bundlesByName = records.ToDictionary((SceneRecord record) => record.Path, (SceneRecord record) => record);
	}

	private IEnumerator LoadVersion(SceneRecord record)
	{
		return new AssetFetchRoutine(0)
		{
			Owner = this,
			Context = record
		};
	}

	private IEnumerator LoadBundleRemote(SceneRecord record)
	{
		return new BundleLoadEnumerator(0)
		{
			Owner = this,
			Context = record
		};
	}

	public void AddBundleToLoad(SceneRecord record)
	{
		pendingBundles.Enqueue(record);
		// Unlike the constructor, this overwrites an existing Path rather than throwing, while the
		// queue keeps both records.
		bundlesByName[record.Path] = record;
	}

	public IEnumerator LoadCustomBundles()
	{
		return new BundleLoadEnumerator2(0)
		{
			Owner = this
		};
	}

	public int QueuedCount => pendingBundles.Count;

	public void UnloadCustomBundles()
	{
		foreach (SceneRecord value in bundlesByName.Values)
		{
			if (value.Bundle != null)
			{
				// Passing true also destroys objects already loaded from the bundle.
				value.Bundle.Unload(true);
			}
		}
	}
}
