using UnityEngine;
using System;
using System.Collections.Generic;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsXML;
using ShardsXML.SeedObject;

public partial class ClientObjectManager : MonoBehaviour
{
	private sealed partial class ClientObjectLoader2 : global::System.Collections.Generic.IEnumerator<object>, global::System.Collections.IEnumerator, global::System.IDisposable
	{
		/// <summary>
		/// Enumerator position for the load coroutine; MoveNext advances it, so Current and the
		/// request fields are only meaningful for the state that set them.
		/// </summary>
		private int state;
		private object current;
		/// <summary>
		/// Library key the prefab is fetched by, paired with Index to select one entry.
		/// </summary>
		public string AssetKey;
		public ClientObjectManager Owner;
		public int Index;
		/// <summary>
		/// Invoked with the loaded prefab once the request completes; Owner and Index identify
		/// where the result belongs.
		/// </summary>
		public Action<GameObject> OnLoaded;
		/// <summary>
		/// Pending Resources.LoadAsync request; its asset is only valid once isDone is true.
		/// </summary>
		private ResourceRequest request;
	}
}
