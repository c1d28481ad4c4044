/*
 * Base for post effects: subclasses read settings and context, report support, set up a material
 * and free resources.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public abstract class EffectRendererBase<T> where T : PostProcessingModel
{
	public T EffectSettingsSource;

	public PostProcessingContext HudLayout;

	public abstract bool IsSupported { get; }

	public virtual void Prepare(Material material)
	{
	}

	public virtual void OnDisable()
	{
	}
}
