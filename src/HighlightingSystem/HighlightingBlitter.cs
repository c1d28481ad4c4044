/*
 * Chains the Blit calls of registered HighlightingBase objects during camera post-processing,
 * alternating between source and destination textures so the result ends in the destination.
 * Register skips duplicates, and both Register and Unregister disable the component while the list
 * is empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace HighlightingSystem
{
    [RequireComponent(typeof(Camera))]
    public class HighlightingBlitter : MonoBehaviour
    {

        protected List<HighlightingBase> Highlightings = new List<HighlightingBase>();

        public virtual void Unregister(HighlightingBase renderer)
        {
            int index = Highlightings.IndexOf(renderer);
            if(index != -1)
            {
                Highlightings.RemoveAt(index);
            }
            // Disabling stops Unity from calling OnRenderImage when nothing is registered.
            this.enabled = Highlightings.Count > 0;
        }
        public virtual void Register(HighlightingBase renderer)
        {
            if (!Highlightings.Contains(renderer))
            {
                Highlightings.Add(renderer);
            }
            this.enabled = Highlightings.Count > 0;
        }

        protected virtual void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            // True while the latest image sits in sourceTexture; two renderers run source to dest,
            // then dest to source.
            bool forward = true;
            for (int i = 0; i < Highlightings.Count; i++)
            {
                HighlightingBase renderer = Highlightings[i];

                if (forward)
                {
                    renderer.Blit(sourceTexture, destTexture);
                }
                else
                {
                    renderer.Blit(destTexture, sourceTexture);
                }
                forward = !forward;
            }
            // An even count leaves the image in sourceTexture, so it is copied into destTexture.
            if (forward)
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }
    }
}
