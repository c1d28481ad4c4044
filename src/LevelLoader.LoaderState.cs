/*
 * Names the loader's stages, from Start through enter and exit fades around Loading to Done.
 */
using UnityEngine;

public partial class LevelLoader : MonoBehaviour {
	public enum LoaderState
	{
		Start, EnterFadeOut, EnterFadeIn, Loading, ExitFadeOut, ExitFadeIn, Done
	}
}
