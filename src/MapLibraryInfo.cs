/*
 * Adds this object's map settings to the shared GameUI map library once GameUI exists, retrying
 * each frame until then, then stops updating.
 */
using UnityEngine;

public class MapLibraryInfo : MonoBehaviour {

	public string MapName = "";
	public Vector2 MapTextureSize = new Vector2(0, 0);
	public Vector2 MapOffset = new Vector2(0, 0);
	public float MapScale = 0;

	public bool Initalized = false;

	public void Update () {

        if (!Initalized)
        {
            if (GameObjectSingleton<ApplicationController>.Instance.GameUI != null)
            {
                //add our map info to the library.
                GameUI.MapInfo info = new GameUI.MapInfo();
                info.MapName = MapName;
                info.MapOffset = MapOffset;
                info.MapScale = MapScale;
                info.MapTextureSize = MapTextureSize;

                // The array cannot grow, so a copy one slot longer is made; with 3 maps, the new
                // entry goes at index 3.
                GameUI.MapInfo[] tempMapLibrary = new GameUI.MapInfo[GameObjectSingleton<ApplicationController>.Instance.GameUI.MapLibrary.Length + 1];
                GameObjectSingleton<ApplicationController>.Instance.GameUI.MapLibrary.CopyTo(tempMapLibrary, 0);
                tempMapLibrary[tempMapLibrary.Length - 1] = info;

                GameObjectSingleton<ApplicationController>.Instance.GameUI.MapLibrary = tempMapLibrary;

                Initalized = true;
                // Disabling ends Update calls; Initalized still blocks a second append if
                // re-enabled.
                this.enabled = false;
            }
        }
         
	}


}
