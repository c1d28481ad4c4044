/*
 * Draws a minimap HUD: it loads map tile prefabs when messages arrive, rotates the player
 * indicator and compass, and places marker icons or edge arrows around the player. UpdateMarkers
 * rebuilds all marker objects from a MenuOption array, and UpdateMarkerPositions lays them out.
 * Update finds the minimap camera lazily and refreshes CurrentServerPos each frame, and
 * UpdateMarkerPositions reads that position. Zoom changes the camera's orthographic size, and that
 * size also sets the scale used to place markers. Marker objects are named "Icon" plus their list
 * index so hover callbacks can find their MenuOption again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreUtil;
using ShardsXML;
using UnityEngine;

public class Minimap : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it points at the most recently awoken minimap.
	/// </summary>
	public static Minimap Instance;
	public GameObject PlayerIndicator;
	/// <summary>
	/// When true the map keeps a fixed -45 degree base angle; when false it follows the camera
	/// rotator's yaw.
	/// </summary>
	public bool RotationLocked = true;
	public Transform CompassFrame;
	public UIImageButton MapButton;
	public float MinZoom = 20;
	public float MaxZoom = 50;
	public float ZoomIncrement = 10;
	/// <summary>
	/// Player position in server coordinates, refreshed in Update and used as the origin for marker
	/// offsets.
	/// </summary>
	private Vector2 CurrentServerPos = Vector2.zero;
	private Camera MapCamera;
	private int minimapCullingMask = 0;
	public bool UseMinimapTrackingIcons = false;

	public GameObject TrackingIconPrefab;
	public GameObject MarkerParent;

	private MapWindowAction mapWindowAction = new MapWindowAction();

	/// <summary>
	/// Pairs a sprite with the atlas it was found in, so a repeated lookup can skip scanning the
	/// atlas library.
	/// </summary>
	private class AtlasSpriteEntry {
		public UISpriteData SpriteData;
		public UIAtlas Atlas;
		public AtlasSpriteEntry( UIAtlas atlas, UISpriteData spriteData ) {
			this.SpriteData = spriteData;
			this.Atlas = atlas;
		}
	}

	/// <summary>
	/// Keyed by sprite name (MenuOption.Tooltip).
	/// </summary>
	private Dictionary<string, AtlasSpriteEntry> spriteCache = new Dictionary<string, AtlasSpriteEntry>();

	public class MarkerEntry {
		public GameObject ArrowObject;
		public GameObject IconObject;
		public MenuOption MarkerData;
	}

	/// <summary>
	/// Index in this list matches the number in each object's "Icon" name.
	/// </summary>
	private List<MarkerEntry> markers = new List<MarkerEntry>();

	/// <summary>
	/// Always creates an object, even when no sprite is found, so ArrowObject is never null for a
	/// marker.
	/// </summary>
	private GameObject CreateTrackingArrow( MenuOption marker, int index ) {
		GameObject gameObject = CameraLookup.AddChild( this.MarkerParent, this.TrackingIconPrefab );
		gameObject.name = "Icon" + index;
		Transform transform = gameObject.transform.Find( "Sprite" );
		if ( this.UseMinimapTrackingIcons ) {
			UISprite component = transform.GetComponent<UISprite>();
			component.GMGOMJKAHPE = Color.white;
			component.CLHPCPBKBOI = marker.Tooltip;
			component.NJNOBHMINPM = 20;
			component.AJFFKOGEENE = 20;
		}
		// Hover messages are attached to the "Sprite" child, so OnMarkerEnter reads the index from
		// that child's parent.
		if ( marker.Command != null && marker.Command != "" ) {
			UIButtonMessage enterMessage = transform.gameObject.AddComponent<UIButtonMessage>();
			enterMessage.target = this.gameObject;
			enterMessage.functionName = "OnMarkerEnter";
			enterMessage.trigger = UIButtonMessage.DNADCGOOLMJ.OnMouseOver;
			UIButtonMessage exitMessage = transform.gameObject.AddComponent<UIButtonMessage>();
			exitMessage.target = this.gameObject;
			exitMessage.functionName = "OnMarkerExit";
			exitMessage.trigger = UIButtonMessage.DNADCGOOLMJ.OnMouseOut;
		}
		return gameObject;
	}

	/// <summary>
	/// Returns null when no atlas holds the named sprite, which is why IconObject is null-checked
	/// wherever it is used.
	/// </summary>
	private GameObject CreateMarkerSprite( MenuOption marker, int index ) {
		UIAtlas atlas = null;
		UISpriteData spriteData = null;
		if ( this.spriteCache.ContainsKey( marker.Tooltip ) ) {
			AtlasSpriteEntry entry = this.spriteCache[marker.Tooltip];
			atlas = entry.Atlas;
			spriteData = entry.SpriteData;
		} else {
			UIAtlas[] array = GameObjectSingleton<ApplicationController>.Instance.GameUI.AtlasLibrary;
			// The first atlas that contains the name wins, and only successful lookups are cached.
			for ( int i = 0; i < array.Length; i++ ) {
				UIAtlas candidate = array[i];
				if ( candidate.GetListOfSprites().Contains( marker.Tooltip ) ) {
					spriteData = candidate.GetSprite( marker.Tooltip );
					atlas = candidate;
					this.spriteCache.Add( marker.Tooltip, new AtlasSpriteEntry( atlas, spriteData ) );
					break;
				}
			}
		}
		if ( spriteData != null ) {
			GameObject gameObject = CameraLookup.AddChild( this.MarkerParent );
			gameObject.AddComponent<BoxCollider>().size = new Vector3( 24, 24, 0.1f );
			UISprite component = gameObject.AddComponent<UISprite>();
			component.CJELCCCGCCD = 10;
			component.AJFFKOGEENE = 24;
			component.NJNOBHMINPM = 24;
			gameObject.name = "Icon" + index;
			component.CKNPDAKNKEN = atlas;
			component.IMAJEGPILIM = UIBasicSprite.SpriteType.Simple;
			component.CLHPCPBKBOI = marker.Tooltip;
			if ( marker.Command != null && marker.Command != "" ) {
				gameObject.AddComponent<BoxCollider>();
				UIButtonMessage enterMessage = gameObject.AddComponent<UIButtonMessage>();
				enterMessage.target = this.gameObject;
				enterMessage.functionName = "OnMarkerEnter";
				enterMessage.trigger = UIButtonMessage.DNADCGOOLMJ.OnMouseOver;
				UIButtonMessage exitMessage = gameObject.AddComponent<UIButtonMessage>();
				exitMessage.target = this.gameObject;
				exitMessage.functionName = "OnMarkerExit";
				exitMessage.trigger = UIButtonMessage.DNADCGOOLMJ.OnMouseOut;
			}
			return gameObject;
		}
		return null;
	}

	/// <summary>
	/// A smaller orthographic size zooms in. For example, with increment 10 and bounds 20..50,
	/// zooming in from 30 gives 20 and zooming in again stays at 20.
	/// </summary>
	private void AdjustZoom( float delta ) {
		if ( this.MapCamera != null ) {
			float size = this.MapCamera.orthographicSize;
			this.MapCamera.orthographicSize = Mathf.Clamp( size + delta, this.MinZoom, this.MaxZoom );
		}
	}

	private void Awake() {
		Minimap.Instance = this;
	}

	/// <summary>
	/// Rotation lock is stored as int 1 for locked and defaults to locked when the key is absent.
	/// </summary>
	public void Start() {
		Messenger<string>.AddListener( "load map tile", new Action<string>(this.OnMapTileLoaded) );
		Messenger<string>.AddListener( "destroy map tile", new Action<string>(this.OnMapTileDestroyed) );
		bool boolean = true;
		if ( PlayerPrefs.HasKey( "MinimapLock" ) ) {
			boolean = (PlayerPrefs.GetInt( "MinimapLock" ) == 1);
		}
		Minimap.Instance.RotationLocked = boolean;
		if ( this.PlayerIndicator != null ) {
			this.PlayerIndicator.SetActive( true );
		}
		// The dictionary must exist before a "load map tile" message is handled.
		this.loadedTiles = new Dictionary<string, GameObject>();
	}

	private void OnDestroy() {
		Messenger<string>.RemoveListener( "load map tile", new Action<string>(this.OnMapTileLoaded) );
		Messenger<string>.RemoveListener( "destroy map tile", new Action<string>(this.OnMapTileDestroyed) );
	}

	private IEnumerator LoadPrefabAsync( string mapName ) {
		// Path is "Prefabs/Minimaps/" + region + "Maps/" + mapName + "/" + mapName + "Minimap".
		ResourceRequest request = Resources.LoadAsync<GameObject>( "Prefabs/Minimaps/" + GameObjectSingleton<ApplicationController>.Instance.CurrentRegion + "Maps/" + mapName + "/" + mapName + "Minimap" );
		while ( !request.isDone ) {
			yield return new WaitForEndOfFrame();
		}
		if ( request.asset != null ) {
			// The tile is recorded only after loading finishes with an asset, so a failed load
			// leaves mapName absent and a later message tries again.
			this.currentTile = UnityEngine.Object.Instantiate<GameObject>( request.asset as GameObject, Vector3.down * 20f, Quaternion.identity );
			this.loadedTiles.Add( mapName, this.currentTile );
		}
	}

	public void OnZoomInButtonClicked( GameObject sender ) {
		this.AdjustZoom( -1f * this.ZoomIncrement );
	}

	public void OnZoomOutButtonClicked( GameObject sender ) {
		this.AdjustZoom( this.ZoomIncrement );
	}

	/// <summary>
	/// Tiles are kept and toggled inactive rather than destroyed, so reloading a map reuses its
	/// instance.
	/// </summary>
	private Dictionary<string, GameObject> loadedTiles;

	private GameObject currentTile;

	private void OnMapTileDestroyed( string mapName ) {
		this.loadedTiles[mapName].SetActive( false );
	}

	private void OnMapTileLoaded( string mapName ) {
		if ( !this.loadedTiles.ContainsKey( mapName ) ) {
			base.StartCoroutine( this.LoadPrefabAsync( mapName ) );
			return;
		}
		this.loadedTiles[mapName].SetActive( true );
	}

	public void OnMapButtonClicked( GameObject sender ) {
		this.mapWindowAction.Execute();
	}

	/// <summary>
	/// Strips the four-character "Icon" prefix, for example "Icon3" gives index 3. The tooltip
	/// shows the marker's Command text.
	/// </summary>
	public void OnMarkerEnter( GameObject sender ) {
		int index;
		if ( sender.name == "Sprite" ) {
			int.TryParse( sender.transform.parent.name.Substring( 4 ), out index );
		} else {
			int.TryParse( sender.name.Substring( 4 ), out index );
		}
		if ( index >= 0 && index < this.markers.Count ) {
			Tooltip.ShowText( this.markers[index].MarkerData.Command, "", null );
		}
	}

	public void OnMarkerExit( GameObject sender ) {
		Tooltip.ShowText( "", "", null );
	}

	/// <summary>
	/// Destroys every existing marker object first, then numbers only visible options, so indices
	/// stay contiguous with the list.
	/// </summary>
	public void UpdateMarkers( MenuOption[] markerData ) {
		foreach ( Minimap.MarkerEntry current in this.markers ) {
			UnityEngine.Object.Destroy( current.IconObject );
			UnityEngine.Object.Destroy( current.ArrowObject );
		}
		this.markers.Clear();
		int num = 0;
		MenuOption[] array = markerData;
		for ( int i = 0; i < array.Length; i++ ) {
			MenuOption option = array[i];
			if ( option.Visible ) {
				Minimap.MarkerEntry entry = new Minimap.MarkerEntry();
				entry.IconObject = this.CreateMarkerSprite( option, num );
				entry.ArrowObject = this.CreateTrackingArrow( option, num );
				entry.MarkerData = option;
				this.markers.Add( entry );
				num++;
			}
		}
		this.UpdateMarkerPositions();
	}

	/// <summary>
	/// Hides everything when there is no local player, and does nothing until MapCamera has been
	/// found.
	/// </summary>
	public void UpdateMarkerPositions() {
		LocalPlayer localPlayer = GameObjectSingleton<ApplicationController>.Instance.Player;
		if ( localPlayer == null ) {
			using ( List<MarkerEntry>.Enumerator enumerator = this.markers.GetEnumerator() ) {
				while ( enumerator.MoveNext() ) {
					MarkerEntry current = enumerator.Current;
					if ( current.IconObject != null ) {
						current.IconObject.SetActive( false );
					}
					current.ArrowObject.SetActive( false );
				}
				return;
			}
		}
		if ( this.MapCamera != null ) {
			// Pixels per map unit. For example, size 20 gives 5, so an offset of (10,5) becomes
			// (50,25) with magnitude about 55.9, which is inside the 60 radius and shows the icon;
			// an offset of (15,0) becomes 75 and shows an arrow instead.
			float num = 100f / this.MapCamera.orthographicSize;
			// Radius beyond which a marker is drawn as an edge arrow.
			float num2 = 60f;
			float num3 = -45f;
			if ( !this.RotationLocked ) {
				num3 = InputController.Instance.CameraRotator2.transform.eulerAngles.y;
			}
			using ( List<MarkerEntry>.Enumerator enumerator2 = this.markers.GetEnumerator() ) {
				while ( enumerator2.MoveNext() ) {
					Minimap.MarkerEntry current2 = enumerator2.Current;
					Vector2 vector = current2.MarkerData.Offset - this.CurrentServerPos;
					vector = new Vector2( vector.x * num, vector.y * num );
					if ( vector.magnitude > num2 ) {
						if ( current2.IconObject != null ) {
							current2.IconObject.SetActive( false );
						}
						current2.ArrowObject.SetActive( true );
						float num4;
						// Vector2.Angle is unsigned (0..180 from straight up), so the sign of x
						// picks the turn direction. For example, with base -45, (-10,0) gives 45
						// and (10,0) gives -135.
						if ( vector.x < 0f ) {
							float f = Vector2.Angle( vector, new Vector2( 0f, 1f ) );
							num4 = num3 + f;
						} else {
							float f2 = Vector2.Angle( vector, new Vector2( 0f, 1f ) );
							num4 = num3 - f2;
						}
						current2.ArrowObject.transform.eulerAngles = new Vector3( 0f, 0f, num4 );
						// Counter-rotates the inner sprite so the icon stays upright while the
						// arrow points.
						current2.ArrowObject.transform.Find( "Sprite" ).eulerAngles = Vector3.zero;
					} else {
						current2.ArrowObject.SetActive( false );
						if ( current2.IconObject != null ) {
							current2.IconObject.SetActive( true );
							// Rotates the scaled offset by the same base angle as the compass so
							// icons line up with the rotated map.
							current2.IconObject.transform.localPosition = Quaternion.Euler( 0f, 0f, num3 ) * vector;
						}
					}
				}
				return;
			}
		}
	}

	public void Update() {
		// The camera is looked up under InputController, and the lookup repeats each frame until
		// found; the original culling mask is saved before any change.
		if ( MapCamera == null && InputController.Instance != null ) {
			var mmCamObj = InputController.Instance.transform.Find( "MinimapCamera" );
			if ( mmCamObj != null ) {
				this.MapCamera = mmCamObj.GetComponent<Camera>();
				minimapCullingMask = MapCamera.cullingMask;
				string region = GameObjectSingleton<ApplicationController>.Instance.CurrentRegion;
				// For these regions the camera renders only the two minimap layers.
				if ( region == "NewCelador" || region == "Catacombs" || region == "Contempt" || region == "Corruption" || region == "Deception" || region == "Founders" || region == "Limbo" || region == "Ruin" ) { //only apply the layers in the list below
					MapCamera.cullingMask = 1 << UnityEngine.LayerMask.NameToLayer( "MinimapInclude" ) | 1 << UnityEngine.LayerMask.NameToLayer( "MinimapBuildings" );
				}
			}
		}

		LocalPlayer localPlayer = GameObjectSingleton<ApplicationController>.Instance.Player;
		if ( PlayerIndicator != null && localPlayer ) {
			// Must run before UpdateMarkerPositions in the same frame for markers to be measured
			// from the current position.
			CurrentServerPos = PositionConverter.CreateFromVec2( PositionConverter.ConvertToServerPos2( localPlayer.transform.localPosition ) );
			float num = -45f;
			if ( !RotationLocked ) {
				num = InputController.Instance.CameraRotator2.transform.eulerAngles.y;
			}
			// Indicator angle is the base angle minus the player's yaw, so with a locked map a yaw
			// of 90 gives -135.
			Vector3 localEulerAngles = new Vector3( 0f, 0f, num - localPlayer.transform.eulerAngles.y );
			PlayerIndicator.transform.eulerAngles = localEulerAngles;
			localEulerAngles = new Vector3( 0, 0, num );
			CompassFrame.transform.eulerAngles = localEulerAngles;
		}
		// Copies whether the map window is open onto the button each frame.
		MapButton.PEJNPNDKKDG = mapWindowAction.IsWindowOpen;
	}
}
