/*
 * Fades a looping effect in or out and restarts it when it is switched back on. Each frame, a
 * shared alpha moves toward 1 while IsActive and toward 0 otherwise. While inactive, that alpha
 * drives the color alpha of "Loop" renderers and projectors and the brightness of lights, and
 * particle systems are stopped. previousActiveStatus detects the frame on which IsActive turns
 * true.
 */
using UnityEngine;

public class RFX4_EffectSettingVisible : MonoBehaviour
{
    public bool IsActive = true;
    public float FadeOutTime = 3f;
    string[] colorProperties = new string[]{"_TintColor", "_Color", "_EmissionColor", "_BorderColor", "_ReflectColor", "_RimColor",
        "_MainColor", "_CoreColor"};
    bool previousActiveStatus;
    const string LoopName = "Loop";

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (IsActive)
        {
            // Alpha changes by one unit per second, so a full fade takes about one second: at 60
            // fps each step is about 0.0167, which is about 60 frames.
            alpha += Time.deltaTime;
        }
        else
        {
            alpha -= Time.deltaTime;
        }

        alpha = Mathf.Clamp01(alpha);
        if (!IsActive)
        {
            //turns off lights and trails and hide a material property
            var renderers1 = GetComponentsInChildren<Renderer>();
            foreach (var ren in renderers1)
            {
                // Particle renderers are skipped here because their systems are stopped below.
                if (ren.GetComponent<ParticleSystem>() == null)
                    if (ren.name.Contains(LoopName))
                    {
                        // Renderer.material returns a per-renderer copy, so the fade does not
                        // change the shared asset.
                        var m1 = ren.material;
                        var shadC1 = ren.GetComponent<RFX4_ShaderColorGradient>();
                        // Turning off the gradient's updates keeps it from overwriting the faded
                        // color.
                        if (shadC1 != null)
                            shadC1.canUpdate = false;
                        foreach (var prop in colorProperties)
                            if (m1.HasProperty(prop))
                            {
                                var cc1 = m1.GetColor(prop);
                                cc1.a = alpha;
                                m1.SetColor(prop, cc1);
                            }
                    }
            }

            var projectors1 = GetComponentsInChildren<Projector>();
            foreach (var p1 in projectors1)
            {
                if (p1.name.Contains(LoopName))
                {
                    // Projector.material is shared, so it is copied once; the "(Instance)" suffix
                    // stops the copy from being made again every frame.
                    if (!p1.material.name.EndsWith("(Instance)"))
                        p1.material = new Material(p1.material) { name = p1.material.name + " (Instance)" };
                    var m1 = p1.material;
                    var shadC1 = p1.GetComponent<RFX4_ShaderColorGradient>();
                    if (shadC1 != null)
                    {
                        shadC1.canUpdate = false;
                    }
                    foreach (var prop in colorProperties)
                        if (m1.HasProperty(prop))
                        {
                            var cc1 = m1.GetColor(prop);
                            cc1.a = alpha;
                            m1.SetColor(prop, cc1);
                        }
                }
            }
            foreach (ParticleSystem ps1 in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (ps1 != null)
                {
                    ps1.Stop();
                }
            }
            var ligths1 = GetComponentsInChildren<Light>(true);
            for (int i = 0; i < ligths1.Length; i++)
                if (ligths1[i].isActiveAndEnabled)
                {
                    var c1 = ligths1[i].GetComponent<RFX4_LightCurves>();
                    if (c1 != null)
                    {
                        // The curve multiplier scales the fade, so alpha 0.5 with a multiplier of
                        // 2 gives an intensity of 1.
                        ligths1[i].intensity = alpha * c1.GraphIntensityMultiplier;
                        c1.canUpdate = false;
                    }
                    else
                    {
                        ligths1[i].intensity = alpha;
                    }
                }
        }
        // This runs only on the frame IsActive turns true. Because previousActiveStatus starts
        // false, it also runs on the first active frame.
        if (IsActive && !previousActiveStatus)
        {
            var trans1 = gameObject.GetComponentsInChildren<Transform>();
            foreach (var t1 in trans1)
            {
                // Turning each child off and on again runs its disable and enable callbacks, which
                // restarts the effect.
                t1.gameObject.SetActive(false);
                t1.gameObject.SetActive(true);
            }
        }

        previousActiveStatus = IsActive;
    }

    float alpha;
}
