/*
 * Waits a fixed time and then sets named bool values on the owner's polarbear field, when Unity
 * runs these enumerators as coroutines. SequenceStateA and FadeCoroutine are hand-written state
 * machines that start in state 0. The first MoveNext yields a WaitForSeconds and moves to state 1.
 * The next MoveNext sets the bools and ends. ActionCoroutine here only supplies Current from its
 * current field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
	private sealed partial class ActionCoroutine : IEnumerator<object>, IEnumerator, IDisposable
	{
		object IEnumerator<object>.Current
		{
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.current;
			}
		}
	}

	private sealed class SequenceStateA : IEnumerator<object>, IEnumerator, IDisposable
	{
		private int state;

		private object currentValue;

		public Polarbear Owner;

		/// <summary>
		/// Only state 0 runs the sequence; any other value makes the first MoveNext return false.
		/// </summary>
		public SequenceStateA(int state)
		{
			this.state = state;
		}

		bool IEnumerator.MoveNext()
		{
			// Owner is only dereferenced in state 1, so it must be assigned before the wait ends.
			Polarbear owner = this.Owner;
			switch (this.state)
			{
			case 0:
				this.state = -1;
				this.currentValue = new WaitForSeconds(1.4f);
				// Returning true with a WaitForSeconds as Current makes Unity resume after 1.4
				// seconds of scaled time.
				this.state = 1;
				return true;
			case 1:
				this.state = -1;
				owner.polarbear.SetBool("walk", true);
				owner.polarbear.SetBool("walkturnright", false);
				// State stays -1, so later MoveNext calls keep returning false.
				return false;
			}
			return false;
		}

		void IEnumerator.Reset()
		{
			// A finished instance cannot be replayed; a new one starting at state 0 is needed.
			throw new NotSupportedException();
		}

		void IDisposable.Dispose()
		{
		}

		object IEnumerator<object>.Current
		{
			get
			{
				return this.currentValue;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.currentValue;
			}
		}
	}

	private sealed class FadeCoroutine : IEnumerator<object>, IEnumerator, IDisposable
	{
		private int state;

		private object currentValue;

		public Polarbear Owner;

		public FadeCoroutine(int state)
		{
			this.state = state;
		}

		bool IEnumerator.MoveNext()
		{
			Polarbear owner = this.Owner;
			switch (this.state)
			{
			case 0:
				this.state = -1;
				this.currentValue = new WaitForSeconds(0.45f);
				this.state = 1;
				return true;
			case 1:
				this.state = -1;
				owner.polarbear.SetBool("trotting", true);
				// Both trot turn flags are cleared in the same step that sets trotting.
				owner.polarbear.SetBool("trotleft", false);
				owner.polarbear.SetBool("trotright", false);
				return false;
			}
			return false;
		}

		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}

		void IDisposable.Dispose()
		{
		}

		object IEnumerator<object>.Current
		{
			get
			{
				return this.currentValue;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.currentValue;
			}
		}
	}
}
