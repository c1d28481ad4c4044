/*
 * Mirrors an EffectSettings visibility flag onto particle systems. Start climbs from this object's
 * parent until an ancestor's hierarchy holds an EffectSettings, then caches its child particle
 * systems and current flag. Each frame, a changed flag plays them with emission on, or stops them
 * with emission off.
 */
using UnityEngine;

public class FadeInOutParticles : MonoBehaviour
{
    EffectSettings parFXStgs;
    ParticleSystem[] particleChildrens;
    bool isVisible;

    // Use this for initialization
    void Start()
    {
        GetEffectSettingsComponent(transform);
    }
    void GetEffectSettingsComponent(Transform tt)
    {
        // Reaching the root without a match leaves parFXStgs null, so Update does nothing.
        if (tt.parent != null)
        {
            parFXStgs = tt.parent.GetComponentInChildren<EffectSettings>();

            if (parFXStgs != null)
            {
                particleChildrens = parFXStgs.GetComponentsInChildren<ParticleSystem>();
                // Caching the starting flag means a flag already true at Start triggers no Play;
                // only later changes act.
                isVisible = parFXStgs.IsVisible;
            }
            else
            {
                GetEffectSettingsComponent(tt.parent.transform);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (parFXStgs != null)
        {
            if (parFXStgs.IsVisible != isVisible)
            {
                if (parFXStgs.IsVisible)
                {
                    foreach (var particle in particleChildrens)
                    {
                        if (parFXStgs.IsVisible)
                        {
                            particle.Play();
                            particle.enableEmission = true;
                        }
                    }
                }

                else
                {
                    foreach (var particle in particleChildrens)
                    {
                        if (!parFXStgs.IsVisible)
                        {
                            particle.Stop();
                            particle.enableEmission = false;
                        }
                    }
                }
            }

            // Recording the flag after handling makes each change act once.
            isVisible = parFXStgs.IsVisible;
        }
    }
}
