/*
 * Walks a Vector3 array by index; MoveNext must run before Current is read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VertexEnumerator : IEnumerator<Vector3> {
	public Vector3[] vertices;
	private int position = -1;

	public VertexEnumerator(Vector3[] source)
	{
		vertices = source;
	}
	void System.IDisposable.Dispose()
	{
	}
	public Vector3 Current
	{
		get {
			// Reading before MoveNext (index -1) or past the end turns the array's range error
			// into InvalidOperationException.
			try {
				return vertices[position];
			}
			catch (System.IndexOutOfRangeException) {
				throw new System.InvalidOperationException();
			}
		}
	}
	object IEnumerator.Current
	{
		get { return Current; }
	}
	public bool MoveNext()
	{
		position++;
		// For a 3-element array this returns true three times, then false.
		return position < vertices.Length;
	}
	public void Reset()
	{
		position = -1;
	}
}
