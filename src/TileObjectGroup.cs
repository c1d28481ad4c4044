/*
 * Bundles a source, an index and a list of game objects; the list starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TileObjectGroup
{
	public TileObjectGroup()
	{
	}

	public ObjectSource Source;

	public int Index;

	public List<GameObject> Objects = new List<GameObject>();
}
