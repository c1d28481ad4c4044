/*
 * State for a nested loader enumerator: step number, yielded value, target SceneRecord, owning
 * loader and a WWW download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AssetBundleLoader
{
	private sealed partial class AssetFetchRoutine : IEnumerator, IEnumerator<object>, IDisposable
	{
		private int state;

		private object current;

		public SceneRecord Context;

		public AssetBundleLoader Owner;

		private WWW download;
	}
}
