/*
 * Adds four public string arrays to the partial toggle button class, plus private state-index,
 * image-button and parent-window fields.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class DynamicWindowToggleButton : DynamicWindowDefaultButton
{
    public string[] StateSpritesDefault;
    public string[] StateSpritesHover;
    public string[] StateSpritesPressed;
    public string[] StateSpritesDisabled;

    /// <summary>
    /// Starts at zero, because C# int fields default to 0.
    /// </summary>
    int currentStateIndex;
    UIImageButton imageButton;
    
    DynamicWindow parentWindow;

}
