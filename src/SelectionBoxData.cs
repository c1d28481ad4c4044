/*
 * Holds one selection box: its bounds plus a transform matrix, which defaults to identity when
 * none is given.
 */
using RTEditor;
using UnityEngine;

public class SelectionBoxData
{
	private Bounds _bounds;

	private Matrix4x4 _transform;

	public Bounds Bounds
	{
		get
		{
			return _bounds;
		}
		set
		{
			_bounds = value;
		}
	}

	public Matrix4x4 Transform
	{
		get
		{
			return _transform;
		}
		set
		{
			_transform = value;
		}
	}

	public SelectionBoxData()
	{
		// Starts with the validator's invalid bounds rather than a zero-sized box at the origin.
		_bounds = BoundsValidator.GetInvalidBoundsInstance();
		_transform = Matrix4x4.identity;
	}

	public SelectionBoxData(Bounds bounds)
	{
		_bounds = bounds;
		_transform = Matrix4x4.identity;
	}

	public SelectionBoxData(Bounds bounds, Matrix4x4 transform)
	{
		_bounds = bounds;
		_transform = transform;
	}
}
