/*
 * Each frame, a press of A or D shifts the object sideways by TranslateDistance in world space,
 * and can move child trails by the same offset.
 */
using UnityEngine;
using System;
using MeltaRa.Effects.Trails;

public class TankTranslator : MonoBehaviour
{

    public float TranslateDistance;
    public Boolean TrailTranslationEnabled = false;
    void Update()
    {
        var translate = Vector3.zero;
        // A wins if both keys go down in one frame; A steps along the right axis, D against it.
        if (Input.GetKeyDown(KeyCode.A))
        {
            translate = transform.right * TranslateDistance;
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            translate = -transform.right * TranslateDistance;
        }

        if (translate != Vector3.zero)
        {
            transform.Translate(translate, Space.World);
            if (TrailTranslationEnabled)
            {
                var trails = GetComponentsInChildren<TrailRenderer_Base>();
                foreach (var trail in trails)
                {
                    trail.Translate(translate);
                }
            }
        }

    }

}
