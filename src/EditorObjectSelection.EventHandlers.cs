using UnityEngine;
using System.Collections.Generic;
using RTEditor;

/// <summary>
/// The base class for event handlers that will get executed when the user clicks a single object.
/// </summary>
public abstract class SingleObjectClickHandler
{
    /// <summary>
    /// Handles the result of the user left-clicking a game object in the scene.
    /// <para>Returns <c>true</c> if the selection was performed and <c>false</c> otherwise.</para>
    /// </summary>
    /// <param name="clickedObject">The object the user clicked.</param>
    /// <returns><c>True</c> if selection was performed and <c>false</c> otherwise.</returns>
    public abstract bool Handle(GameObject clickedObject);
}

/// <summary>
/// The base class for event handlers that will get executed when a collection of objects is
/// passed in for selection.
/// </summary>
public abstract class ObjectCollectionClickHandler
{
    /// <summary>
    /// Handles the result of the user using a selection shape to select a collection of objects.
    /// <para>Returns <c>true</c> if the selection state of one or more objects was changed and
    /// <c>false</c> otherwise.</para>
    /// </summary>
    /// <param name="selectableObjects">The list of objects found to be enclosed by or overlapping the selection shape.</param>
    /// <returns><c>True</c> if the selection state of one or more objects was changed and <c>false</c> otherwise.</returns>
    public abstract bool Handle(List<GameObject> selectableObjects);
}

/// <summary>
/// Contains a method that will create instances of object click event handlers based on the apply scope.
/// </summary>
public static class SingleObjectClickHandlerFactory
{
    /// <summary>
    /// Creates a new instance of the sub-class of <see cref="SingleObjectClickHandler"/> dedicated to handle
    /// the object click based on the given apply scope.
    /// </summary>
    /// <param name="modifier">The apply scope.</param>
    /// <returns>New instance of the sub-class of <see cref="SingleObjectClickHandler"/>
    /// or <c>null</c> if the given scope is not recognized or supported.</returns>
    public static SingleObjectClickHandler Create(ApplyScope modifier)
    {
        // Each call allocates a new handler for the built-in scopes, so callers should not rely on
        // getting the same instance back between clicks.
        switch (modifier)
        {
            case ApplyScope.IndividualObjects: return new GameObjectClickSelectionHandler();
            case ApplyScope.EntireHierarchy: return new RootSelectionHandler();
            // The Custom scope is not constructed here; it hands back whatever handler is
            // currently set on the selection singleton, which may be null if none was assigned.
            case ApplyScope.Custom: return EditorObjectSelection.Instance.CustomObjectClickedHandler;
            // Any scope without a case, including values added to the enum later, yields null, so
            // callers must check the result before calling Handle.
            default: return null;
        }
    }
}

/// <summary>
/// Contains a method that will create instances of object collection handlers based on the apply scope.
/// </summary>
public static class ObjectCollectionClickHandlerFactory
{
    /// <summary>
    /// Creates a new instance of the sub-class of <see cref="ObjectCollectionClickHandler"/> dedicated to handle
    /// a collection of objects entering the selection shape based on the given apply scope.
    /// </summary>
    /// <param name="modifier">The apply scope.</param>
    /// <returns>New instance of the sub-class of <see cref="ObjectCollectionClickHandler"/>
    /// or <c>null</c> if the given scope is not recognized or supported.</returns>
    public static ObjectCollectionClickHandler Create(ApplyScope modifier)
    {
        // This maps the same scopes as the single-object factory, but each scope pairs with a
        // handler written for collections.
        switch (modifier)
        {
            case ApplyScope.IndividualObjects: return new IndividualObjectsClickHandler();
            case ApplyScope.EntireHierarchy: return new SelectionModeHandler();
            // As with single clicks, the Custom scope returns the handler held by the selection
            // singleton instead of a new object, and that handler may be null.
            case ApplyScope.Custom: return EditorObjectSelection.Instance.CustomObjectsEnteredSelectionShapeHandler;
            default: return null;
        }
    }
}
