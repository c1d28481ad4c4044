/*
 * Adds motion blur and, if the camera lacks one, a glow effect to the object named "Main Camera"
 * on start, then cycles glow intensity and tint each frame and removes both components when
 * destroyed.
 */
using UnityEngine;

public class ClubDrugEffect : ScreenEffect
{
    MotionBlur motionBlur;
    float phase;
    GlowEffect glowEffect;
    float period = 10.0f;
    System.Random random = new System.Random();


    private void OnDestroy()
    {
        Destroy(motionBlur);
        Destroy(glowEffect);
    }


    private void Start()
    {
        GameObject cameraObject = GameObject.Find("Main Camera");
        motionBlur = cameraObject.AddComponent<MotionBlur>();
        motionBlur.shader = Shader.Find("Hidden/MotionBlur");
        motionBlur.blurAmount = 0.9f;
        motionBlur.enabled = true;
        // If a GlowEffect already exists, glowEffect stays null and Update leaves that glow
        // untouched.
        if (cameraObject.GetComponent<GlowEffect> () == null)
        {
            glowEffect = cameraObject.AddComponent<GlowEffect>();
            glowEffect.blurShader = Shader.Find("Hidden/BlurAndFlares");
            glowEffect.downsampleShader = Shader.Find("Hidden/Glow Downsample");
            glowEffect.compositeShader = Shader.Find("Hidden/GlowCompose");
        }
    }


    private void UpdateStrength()
    {
    }


    private void Update()
    {
        // With period 10, phase grows 0.1 per frame, so one cycle takes about 63 frames.
        phase += 1f/period;

        if(glowEffect!= null)
        {
            // Each value stays within 0.5 to 1.5; at phase 0, red is 1, green 1.5, blue about
            // 1.35.
            glowEffect.glowIntensity = glowEffect.glowTint.r = (float) (1 + System.Math.Sin(phase)/2);
            glowEffect.glowTint.g = (float) (1 + System.Math.Cos(phase)/2);
            glowEffect.glowTint.b = (float) (1 + System.Math.Sin(phase + 3.1415926535897931 / 4)/2);
        }
        // Wrapping just under 2π keeps the sine and cosine nearly continuous across the reset.
        if(phase > 6.28)
        {
            phase = 0;
        }
    }
}
