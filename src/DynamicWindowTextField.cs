/*
 * Sizes a text-entry widget inside a DynamicWindow and tracks whether any such field currently has
 * input focus. Initialize must run first: it binds the UIInput, clamps the requested size, fits
 * the sprite, label, both box colliders and the scroll clipping to that size, then sets the
 * starting text. Each frame, Update adds or removes this field's key in a static set shared by all
 * instances, which AnyWindowOpen reads.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DynamicWindowTextField : MonoBehaviour
{
    public GameObject textField;
    public GameObject scrollView;
    private UIInput input;
    private BoxCollider box;
    private DynamicWindow parentWindow;   
    float fieldWidth;
    float fieldHeight;
    private string key;

     public string Key
    {
        get { return key; }
    }

    /// <summary>
    /// Fields are tracked by key, so two fields with the same key share one entry, and whichever
    /// updates last decides whether it is present.
    /// </summary>
    private static HashSet<string> activeFields = new HashSet<string>(); // keys of the fields that are currently selected

     public static bool AnyWindowOpen
    {
        get { return activeFields.Count > 0; }
    }


    public void Initialize(float width, float height, string name, string text, DynamicWindow parent, int depth)
    {
        parentWindow = parent;
        key = name;

        input = textField.GetComponent<UIInput>();
        input.selectAllTextOnFocus = false;

        // A zero size means the default of 200; the clamp below keeps width in 21..1600 and height
        // in 21..1000, so a width of 2000 becomes 1600 and a height of 10 becomes 21.
        if (width == 0) width = 200;
        if (height == 0) height = 200;

        fieldWidth = Math.Max(21, Math.Min(1600, width));
        fieldHeight = Math.Max(21, Math.Min(1000, height));



        //(sprite) Set SCALE
        UISprite winSprite = gameObject.GetComponent<UISprite>();
        if (winSprite != null)
        {
            winSprite.width = (int)fieldWidth;
            winSprite.height = (int)fieldHeight;
            winSprite.depth = depth;
        }

        //(label) Set SCALE
        UILabel label = gameObject.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.width = (int)fieldWidth - 13;
            label.height = (int)fieldHeight - 5;
            label.depth = depth + 1;
            // With a field height of 200 the label is 195 tall, so ClampContent applies; labels 30
            // or shorter keep their overflow setting.
            if (label.height > 30) label.overflowMethod = UILabel.Overflow.ClampContent;
        }
        
    
      
           //(box) Set SCALE
            box = gameObject.GetComponent<BoxCollider>();
            if (label != null)
            {
                box.size = new Vector3(fieldWidth, fieldHeight, 0);
                // Offsetting the center by half the size right and down puts the collider's
                // top-left corner at the object's pivot, so a 200x200 field gets center (100,
                // -100); the clip range below uses the same offset.
                box.center = new Vector3(fieldWidth / 2, (-1) * fieldHeight / 2, 0);

            }

            box = textField.GetComponent<BoxCollider>();
            if (label != null)
            {
                box.size = new Vector3(fieldWidth, fieldHeight, 0);
                box.center = new Vector3(fieldWidth / 2, (-1) * fieldHeight / 2, 0);
            }


                
            //(scrollView) Set SCALE
            if (scrollView != null)
            {
                scrollView.GetComponent<UIPanel>().clipRange = new Vector4(fieldWidth / 2, (-1) * fieldHeight / 2, fieldWidth, fieldHeight);
            }

        // The Text setter writes to input, so it must run after input is assigned above.
        Text = text;      
    }

    public void OnClick()
    {
    }

    public void OnClose()
    {
        // Removing the key lets AnyWindowOpen fall to false; Update adds it back if the input is
        // still selected.
        activeFields.Remove(key);
    }

    public string Text
    {
        get
        {
            return input.value;
        }
        set
        {
            input.value = value;
        }
    }

    private void Update()
    {
        if (input.isSelected)
        {
            activeFields.Add(key);
        }
        else
        {
            activeFields.Remove(key);
        }
    }
}
