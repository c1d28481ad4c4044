using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved asset holding the editor's local area search settings.
/// </summary>
public class LocalAreaSettings : ScriptableObject
{
  //For Local Area Search 

  public int listSizeCollections;
  /// <summary>
  /// Search size is measured in cells around CenterPoint.
  /// </summary>
  public int distanceFromCenter;
  /// <summary>
  /// When true the search area is square.
  /// </summary>
  public bool tiles;

  public Vector3 CenterPoint;

  // Controls whether or not the Collections foldout may be open or closed
  public bool collectionsCollapsed = true;

  // Contains the current Collections list
  public List<SceneCollection> currentCollections = new List<SceneCollection>();

  public bool showLoadingPoint = true;
}
