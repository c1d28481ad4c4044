/*
 * Lets callers flag the level loader's loading as ready.
 */
using UnityEngine;

public partial class LevelLoader : MonoBehaviour
{
	public bool LoadFinished { 
		// Any assigned value, even false, sets loadReady to true.
		set{loadReady = true;} 
	}
}
