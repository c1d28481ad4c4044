/*
 * Drains the owner's pendingBundles queue as a Unity coroutine, starting a version load and then a
 * bundle load for each SceneRecord as separate coroutines. Shared owner fields report progress:
 * isBusy turning true passes the version step, Phase reaching 1 ends the bundle step, and a
 * non-null Label in bundlesByName is an error. Failed loads are retried while counter allows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AssetBundleLoader
{
	private sealed partial class BundleLoadEnumerator2 : IEnumerator, IEnumerator<object>, IDisposable
	{
		private int state;

		private object current;

		public AssetBundleLoader Owner;

		private SceneRecord currentEntry;

		/// <summary>
		/// Retry budget: set to 30 per record and again per step, with one taken per logged error.
		/// </summary>
		private int counter;

		[System.Diagnostics.DebuggerHidden]
		public BundleLoadEnumerator2(int state)
		{
			this.state = state;
		}

		bool IEnumerator.MoveNext()
		{
			AssetBundleLoader owner = this.Owner;
			// State is cleared to -1 before resuming so a finished run stays finished, and each
			// yield sets the state to resume in.
			switch (this.state)
			{
			default:
				return false;
			case 0:
				this.state = -1;
				return this.NextEntry(owner);
			case 1:
				this.state = -1;
				return this.CheckVersion(owner);
			case 2:
				this.state = -1;
				return this.TryVersion(owner);
			case 3:
				this.state = -1;
				return this.CheckBundle(owner);
			case 4:
				this.state = -1;
				return this.TryBundle(owner);
			}
		}

		private bool NextEntry(AssetBundleLoader owner)
		{
			if (owner.pendingBundles.Count <= 0)
			{
				return false;
			}
			this.currentEntry = owner.pendingBundles.Dequeue();
			owner.Phase = 0f;
			owner.BundleSuffix = this.currentEntry.Path;
			owner.isBusy = false;
			this.counter = 30;
			return this.TryVersion(owner);
		}

		private bool TryVersion(AssetBundleLoader owner)
		{
			if (!owner.isBusy && this.counter > 0)
			{
				GameObjectSingleton<ApplicationController>.Instance.StartCoroutine(owner.LoadVersion(this.currentEntry));
				return this.CheckVersion(owner);
			}
			// Version retries are spent without isBusy turning true, so Phase is forced to 1 and
			// the record is skipped.
			if (!owner.isBusy)
			{
				owner.Phase = 1f;
				this.currentEntry = null;
				return this.NextEntry(owner);
			}
			// isBusy is true, so the version step passed and the bundle step gets a fresh budget.
			this.counter = 30;
			return this.TryBundle(owner);
		}

		private bool CheckVersion(AssetBundleLoader owner)
		{
			if (!owner.isBusy && owner.bundlesByName[this.currentEntry.Path].Label == null)
			{
				this.current = new WaitForSeconds(0.1f);
				this.state = 1;
				return true;
			}
			if (owner.bundlesByName[this.currentEntry.Path].Label != null)
			{
				Debug.Log("[LoadCustomBundles] Version file error: " + owner.bundlesByName[this.currentEntry.Path].Label);
				this.counter--;
				// Clearing Label lets the next attempt poll again; after the 30th error it is kept
				// and TryVersion gives up.
				if (this.counter > 0)
				{
					owner.bundlesByName[this.currentEntry.Path].Label = null;
				}
			}
			this.current = new WaitForSeconds(0.5f);
			this.state = 2;
			return true;
		}

		private bool TryBundle(AssetBundleLoader owner)
		{
			if (owner.Phase != 1f && this.counter > 0)
			{
				GameObjectSingleton<ApplicationController>.Instance.StartCoroutine(owner.LoadBundleRemote(this.currentEntry));
				return this.CheckBundle(owner);
			}
			this.currentEntry = null;
			return this.NextEntry(owner);
		}

		private bool CheckBundle(AssetBundleLoader owner)
		{
			// Polls until Phase reaches 1, which ends this attempt.
			if (owner.Phase != 1f)
			{
				this.current = new WaitForSeconds(0.1f);
				this.state = 3;
				return true;
			}
			if (owner.bundlesByName[this.currentEntry.Path].Label != null)
			{
				Debug.Log("[LoadCustomBundles] Bundle file error: " + owner.bundlesByName[this.currentEntry.Path].Label);
				this.counter--;
				// With retries left, resetting Phase to 0 makes TryBundle start another load;
				// after the 30th error Phase stays 1 and the record is dropped.
				if (this.counter > 0)
				{
					owner.Phase = 0f;
					owner.bundlesByName[this.currentEntry.Path].Label = null;
				}
			}
			this.current = new WaitForSeconds(0.5f);
			this.state = 4;
			return true;
		}

		object IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}

		[System.Diagnostics.DebuggerHidden]
		void IDisposable.Dispose()
		{
		}
	}
}
