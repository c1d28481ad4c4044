/*
 * Draws a map inside a dynamic window: the map texture is sized to the window width, and static
 * markers, dynamic markers and a player indicator are placed by scaling world offsets into window
 * pixels around MapOriginCenter. Sub-map regions are highlighted when the mouse is over an opaque
 * texel of their hit-map texture. Initialize must run first, since it sets UserInterface,
 * MapMarkers, MapInfo and FloatMapScale, which Update, the click handlers and MapOriginCenter all
 * read. Markers are children named "Icon" or "DynamicIcon" plus an index, and GetMarkerEntry
 * parses that index back to find the MenuOption behind a hover or click. Live elements sit in the
 * static Instances list from Start until OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class DynamicWindowMapElement : MonoBehaviour
{
	public GameObject PlayerIndicator;

	public UITexture MapSprite;

	public GameUI.MapInfo MapInfo;

	private int MapTextureSize;

	private float WindowWidth;

	private float WindowHeight;

	private bool IsPlayerIndicatorActive;

	/// <summary>
	/// Window pixels per map-texture pixel, set in Initialize as window width over
	/// MapInfo.MapTextureSize.x.
	/// </summary>
	private float FloatMapScale;

	private string MapName;

	/// <summary>
	/// Name prefix of the highlighted sub-map, paired with the TweenColor playing its highlight;
	/// both are null when nothing is highlighted.
	/// </summary>
	private string PreviousEntry;

	private TweenColor PreviousTween;

	/// <summary>
	/// One hit-map per sub-map, in load order; the part of each texture name before the first '_'
	/// names its sub-map.
	/// </summary>
	private List<Texture2D> HitMaps = new List<Texture2D>();

	private List<MenuOption> MapMarkers;

	private DynamicWindow UserInterface;

	public static List<DynamicWindowMapElement> Instances = new List<DynamicWindowMapElement>();

	/// <summary>
	/// The 11 and 4 skip the "DynamicIcon" and "Icon" prefixes, so "DynamicIcon3" resolves to
	/// MapBundles[3] and "Icon2" to MapMarkers[2]. A non-numeric or out-of-range index gives null.
	/// </summary>
	private MenuOption GetMarkerEntry(GameObject gameObject)
	{
		MenuOption result = null;
		if (gameObject.name.StartsWith("Dynamic"))
		{
			int result2 = -1;
			MenuOption[] dynamicMapMarkers = GameObjectSingleton<ApplicationController>.Instance.GameUI.MapBundles;
			if (dynamicMapMarkers != null && int.TryParse(gameObject.name.Substring(11), out result2) && result2 >= 0 && result2 < dynamicMapMarkers.Length)
			{
				result = dynamicMapMarkers[result2];
			}
		}
		else
		{
			int result3 = -1;
			if (int.TryParse(gameObject.name.Substring(4), out result3) && result3 >= 0 && result3 < MapMarkers.Count)
			{
				result = MapMarkers[result3];
			}
		}
		return result;
	}

	public virtual void Initialize(float windowWidth, float windowHeight, string mapName, bool isPlayerIndicatorActive, bool isDynamic, List<MenuOption> mapMarkers, DynamicWindow ui, int depth, string[] subMaps)
	{
		UserInterface = ui;
		WindowWidth = windowWidth;
		WindowHeight = windowHeight;
		MapMarkers = mapMarkers;
		MapName = mapName;
		string mapNameTemp = MapName;
		// A name such as "Town_full" is looked up in the library as "Town", while the texture
		// still loads by the full name.
		if (MapName.Contains("_full"))
		{
			mapNameTemp = MapName.Split('_')[0];
		}
		MapInfo = GameObjectSingleton<ApplicationController>.Instance.GameUI.MapLibrary.FirstOrDefault((GameUI.MapInfo m) => m.MapName == mapNameTemp);

		Texture texture = GameUI.GetMapTexture(MapName);
		if (texture != null)
		{
			// Example: window 400 wide, texture 1024 wide and MapTextureSize.x 512 gives num 800.
			// The whole texture is drawn at the scale that fits its 512-pixel region into the
			// window, and num2 keeps the aspect ratio.
			float num = windowWidth * ((float)texture.width / (float)MapInfo.MapTextureSize.x);
			float num2 = (float)texture.height * (num / (float)texture.width);
			MapSprite.mainTexture = texture;
			MapSprite.depth = depth;
			BoxCollider component = MapSprite.GetComponent<BoxCollider>();
			// The collider spans from the sprite's top-left corner rightward and downward, since y
			// grows negative downward.
			component.center = new Vector3(num / 2f, (0f - num2) / 2f, 0f);
			component.size = new Vector3(num, num2, 0.1f);
			// Moves the sprite back by half the extra texture size on each axis, e.g.
			// -(1024-512)/2 = -256.
			MapSprite.transform.localPosition = new Vector3((0 - (texture.width - MapInfo.MapTextureSize.x)) / 2f, (0 - (texture.height - MapInfo.MapTextureSize.y)) / 2f);
			MapSprite.height = (int)num2;
			MapSprite.width = (int)num;
			FloatMapScale = windowWidth / (float)MapInfo.MapTextureSize.x;
		}
		if (subMaps != null)
		{
			List<GameObject> list = new List<GameObject>();
			for (int i = 0; i < subMaps.Length; i++)
			{
				GameObject gameObject = null;
				// Each sub-map clone is named "SubMapTexture_" plus the sub-map name, which Update
				// finds when highlighting it.
				Texture2D mapTexture = GameUI.GetMapTexture(subMaps[i] + "_subMap");
				if (mapTexture != null)
				{
					HitMaps.Add(mapTexture);
					gameObject = (GameObject)UnityEngine.Object.Instantiate(MapSprite.gameObject, MapSprite.transform.parent);
					gameObject.name = "SubMapTexture_" + subMaps[i];
					UITexture component2 = gameObject.GetComponent<UITexture>();
					component2.mainTexture = mapTexture;
					// Clones start at the tween's from colour, so a highlight plays forward from
					// it and reverses back to it.
					component2.color = MapSprite.GetComponent<TweenColor>().from;
					component2.depth = MapSprite.depth + 1;
					list.Add(gameObject);
				}
			}
		}
		Texture texture2 = GameUI.GetMapTexture(MapName + "_overlay");
		if (texture2 != null)
		{
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(MapSprite.gameObject, MapSprite.transform.parent);
			gameObject2.name = "Overlay_" + MapName;
			UITexture component3 = gameObject2.GetComponent<UITexture>();
			component3.mainTexture = texture2;
			component3.depth = MapSprite.depth + 1;
		}
		IsPlayerIndicatorActive = isPlayerIndicatorActive;
		if (PlayerIndicator != null)
		{
			PlayerIndicator.SetActive(IsPlayerIndicatorActive);
			// Depth 5 keeps the indicator above markers, which use depth 4.
			PlayerIndicator.GetComponent<UISprite>().depth = 5;
		}
		int num3 = 0;
		// Static markers are indexed by list position, matching MapMarkers for GetMarkerEntry.
		foreach (MenuOption mapMarker in MapMarkers)
		{
			AddMapMarker(mapMarker, num3, isStatic: true);
			num3++;
		}
		if (isDynamic)
		{
			UpdateDynamicMarkers(GameObjectSingleton<ApplicationController>.Instance.GameUI.MapBundles);
		}

		// Places the player indicator at once rather than waiting for the next frame.
		Update();
		// Only in the Login scene, and only when the map is taller than the screen. Example:
		// screen 720, map 900 gives 0.8, so the parent scales by 0.7; the factor is clamped to
		// 0.5–1.
		if (Screen.height < MapSprite.height && SceneManager.GetActiveScene().name.Equals("Login"))
		{
			float num4 = (float)Screen.height / (float)MapSprite.height;
			transform.parent.localScale = transform.parent.localScale * Mathf.Clamp(num4 - 0.1f, .5f, 1f);
			Vector3 localPosition = transform.parent.position;
			transform.parent.position = new Vector3(localPosition.x * 0.5f, localPosition.y * (num4 * 0.9f), localPosition.z);
		}
	}

	/// <summary>
	/// Old dynamic icons are destroyed before rebuilding. The index advances for disabled entries
	/// too, so each icon name matches its position in the array GetMarkerEntry reads.
	/// </summary>
	public void UpdateDynamicMarkers(MenuOption[] mapMarkers)
	{
		foreach (Transform item in transform)
		{
			if (item.name.StartsWith("DynamicIcon"))
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		if (mapMarkers != null)
		{
			int icon = 0;
			foreach (MenuOption mapMarker in mapMarkers)
			{
				if (mapMarker.Enabled)
				{
					AddMapMarker(mapMarker, icon, isStatic: false);
				}
				icon++;
			}
		}
	}

	public void Start()
	{
		Instances.Add(this);
	}

	public void OnDestroy()
	{
		DynamicWindowMapElement.Instances.Remove(this);
	}

	public void Update()
	{
		// Looked up by the same name as in Initialize, which strips "_full".
		MapInfo = GameObjectSingleton<ApplicationController>.Instance.GameUI.MapLibrary.FirstOrDefault(MatchesMapName);
		if (IsPlayerIndicatorActive)
		{
			LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
			Vector3 localPosition = player.transform.localPosition;
			// The player's position becomes a 2D server position with y flipped, is scaled by
			// FloatMapScale and MapInfo.MapScale, and is offset from MapOriginCenter. Y is negated
			// again because local y grows negative downward. Markers use the same formula.
			Vector2 vector = PositionConverter.CreateFromVec2(PositionConverter.ConvertToServerPos2(localPosition));
			Vector2 vector2 = new Vector2(vector.x, 0f - vector.y);
			vector2 = MapOriginCenter + vector2 * FloatMapScale * MapInfo.MapScale;
			PlayerIndicator.transform.localPosition = new Vector3(vector2.x, 0f - vector2.y, -0.01f);
			PlayerIndicator.transform.eulerAngles = new Vector3(0f, 0f, 0f - player.transform.eulerAngles.y);
		}
		// Mouse position relative to the window's top-left corner.
		Vector3 vector3 = UserInterface.GetRelativePos(UnityEngine.Input.mousePosition) - new Vector3(transform.localPosition.x, WindowHeight - transform.localPosition.y);
		foreach (Texture2D texture2D in HitMaps)
		{
			// Scales the mouse offset proportionally into hit-map texels; Abs folds negative
			// offsets to positive indices.
			int x = Mathf.Abs(Mathf.RoundToInt(vector3.x / WindowWidth * (float)texture2D.width));
			int y = Mathf.Abs(Mathf.RoundToInt(vector3.y / WindowHeight * (float)texture2D.height));
			// The first hit-map with an opaque texel wins: its tween plays forward, the previous
			// one reverses, and the return skips the remaining maps.
			if (texture2D.GetPixel(x, y).a > 0f)
			{
				string text = texture2D.name.Split('_')[0];
				if (text != PreviousEntry || PreviousEntry == null)
				{
					if (PreviousTween != null)
					{
						PreviousTween.PlayReverse();
					}
					PreviousTween = transform.Find("SubMapTexture_" + text).GetComponent<TweenColor>();
					PreviousTween.PlayForward();
					PreviousEntry = text;
				}
				return;
			}
			// Clears the highlight once the mouse leaves the highlighted region.
			if (texture2D.name.Split('_')[0] == PreviousEntry && PreviousTween != null)
			{
				PreviousTween.PlayReverse();
				PreviousTween = null;
				PreviousEntry = null;
			}
		}
	}

	private bool MatchesMapName(GameUI.MapInfo mapInfo)
	{
		// Uses the same "_full" stripping as Initialize.
		return mapInfo.MapName == (MapName.Contains("_full") ? MapName.Split('_')[0] : MapName);
	}

	public void OnMarkerEnter(GameObject button)
	{
		MenuOption markerEntry = GetMarkerEntry(button);
		if (markerEntry != null && markerEntry.Command != null)
		{
			// A marker's Command is shown as its hover tooltip.
			Tooltip.ShowText(markerEntry.Command, "", null);
		}
	}

	public void OnMarkerExit(GameObject button)
	{
		Tooltip.ShowText("", "", null);
	}

	public void OnMarkerClicked(GameObject button)
	{
		MenuOption markerEntry = GetMarkerEntry(button);
		if (markerEntry != null && markerEntry.Label != null)
		{
			// A click sends the marker's Label as the window response.
			UserInterface.SendWindowResponse(markerEntry.Label, null);
		}
	}

	public void OnMapClicked(GameObject button)
	{
		Vector3 vector = UserInterface.GetRelativePos(UnityEngine.Input.mousePosition) - new Vector3(transform.localPosition.x, 0f - transform.localPosition.y);
		// Inverts the marker placement: subtract MapOriginCenter, divide by both scales and flip y
		// to get map coordinates for "MapClick".
		Vector2 vector2 = new Vector2((vector.x - MapOriginCenter.x) / FloatMapScale / MapInfo.MapScale, (0f - (vector.y - MapOriginCenter.y)) / FloatMapScale / MapInfo.MapScale);
		Vector3 relativePos = UserInterface.GetRelativePos(UnityEngine.Input.mousePosition) - new Vector3(transform.localPosition.x, WindowHeight - transform.localPosition.y);
		// -1 is NGUI's left mouse button; only that button can pick a sub-map, and other clicks
		// fall through to "MapClick".
		if (UICamera.currentTouchID == -1)
		{
			foreach (Texture2D texture2D in HitMaps)
			{
				int x = Mathf.Abs(Mathf.RoundToInt(relativePos.x / WindowWidth * (float)texture2D.width));
				int y = Mathf.Abs(Mathf.RoundToInt(relativePos.y / WindowHeight * (float)texture2D.height));
				if (texture2D.GetPixel(x, y).a > 0f)
				{
					string s = texture2D.name.Split('_')[0];
					UserInterface.SendWindowResponse("SubMapButton|" + s, null);
					return;
				}
			}
		}
		UserInterface.SendWindowResponse("MapClick", new KeyValuePair<string, string>[] { new KeyValuePair<string, string>("Location", vector2.x + "," + vector2.y) });
	}

	public Vector2 MapOriginCenter
	{
		get
		{
			// Example: MapTextureSize (512,512), zero offset and scale 0.78125 gives (200,200),
			// the window-pixel centre.
			Vector2 vector = (Vector2)MapInfo.MapTextureSize / 2f + MapInfo.MapOffset;
			return vector * FloatMapScale;
		}
	}

	private void AddMapMarker(MenuOption marker, int index, bool isStatic)
	{
		UIAtlas uIAtlas = null;
		UISpriteData sprite = null;
		// The first atlas containing a sprite named by marker.Tooltip supplies it. If none does,
		// no marker is created.
		foreach (UIAtlas uIAtlas2 in UserInterface.AtlasLibrary)
		{
			if (uIAtlas2.GetListOfSprites().Contains(marker.Tooltip))
			{
				sprite = uIAtlas2.GetSprite(marker.Tooltip);
				uIAtlas = uIAtlas2;
				break;
			}
		}
		if (sprite != null)
		{
			GameObject gameObject = CameraLookup.AddChild(base.gameObject);
			gameObject.transform.parent = base.transform;
			gameObject.name = (isStatic ? ("Icon" + index) : ("DynamicIcon" + index));
			Vector2 vector = MapOriginCenter + new Vector2(marker.Offset.x, (0f - marker.Offset.y)) * FloatMapScale * MapInfo.MapScale;
			gameObject.transform.localPosition = new Vector3(vector.x, 0f - vector.y, -0.01f);
			UISprite uISprite = gameObject.AddComponent<UISprite>();
			uISprite.atlas = uIAtlas;
			uISprite.type = UIBasicSprite.SpriteType.Simple;
			uISprite.spriteName = marker.Tooltip;
			// FontSize and LineHeight are used as the icon's pixel width and height.
			uISprite.height = marker.LineHeight;
			uISprite.width = marker.FontSize;
			uISprite.depth = 4;
			// Only markers with a non-empty Command get a collider and the hover, exit and click
			// messages; the rest are display-only.
			if (marker.Command != null && marker.Command != "")
			{
				gameObject.AddComponent<BoxCollider>().size = new Vector3((float)marker.FontSize, (float)marker.LineHeight, 1f);
				UIButtonMessage uIButtonMessage = gameObject.AddComponent<UIButtonMessage>();
				uIButtonMessage.target = base.gameObject;
				uIButtonMessage.functionName = "OnMarkerEnter";
				uIButtonMessage.trigger = UIButtonMessage.Trigger.OnMouseOver;
				UIButtonMessage uIButtonMessage2 = gameObject.AddComponent<UIButtonMessage>();
				uIButtonMessage2.target = base.gameObject;
				uIButtonMessage2.functionName = "OnMarkerExit";
				uIButtonMessage2.trigger = UIButtonMessage.Trigger.OnMouseOut;
				UIButtonMessage uIButtonMessage3 = gameObject.AddComponent<UIButtonMessage>();
				uIButtonMessage3.target = base.gameObject;
				uIButtonMessage3.functionName = "OnMarkerClicked";
				uIButtonMessage3.trigger = UIButtonMessage.Trigger.OnClick;
				gameObject.AddComponent<UIButtonScale>().tweenTarget = gameObject.transform;
			}
		}
	}
}
