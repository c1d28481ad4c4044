/*
 * Adds twist, glow and noise effects to the main camera at start. Each frame it drives the glow
 * from sine waves of a shared phase, and when the phase passes 5 it jumps back and picks a random
 * twist. It removes the added effects when destroyed.
 */
using System;
using UnityEngine;

// A twist combined with various colour effects, for that DMT-O vibe.

public class SacredCactusEffect : ScreenEffect 
{
	System.Random random = new System.Random();

	NoiseEffect noiseEffect;
	GlowEffect glowEffect;
	VortexEffect vortexEffect;
	float phase;

	float speedDivisor = 10f;

	void Update () 
	{
		// At the default divisor of 10 the phase grows by 0.1 per frame.
		phase += (1.0f/speedDivisor); // Speed that the sine generators use.

		// Update colour-based effects..

		noiseEffect.grainIntensityMin = 0.5f;
		noiseEffect.grainIntensityMax = 0.5f;
		// Stays null if the camera already had a glow effect, so that one is never driven or
		// destroyed here.
		if (glowEffect != null)
		{
			// Sine halved then raised by one keeps each value between 0.5 and 1.5.
			glowEffect.glowIntensity = glowEffect.glowTint.r = (float)(1.0f + Math.Sin(phase)/2);
			glowEffect.glowTint.g = (float)(1.0f + Math.Cos(phase)/2);
			glowEffect.glowTint.b = (float)(1.0f + Math.Sin(phase + Math.PI/4)/2);
		}
		if (phase > 5) 
		{
			// The upper bound is exclusive, giving a whole number from 1 to 4.
			phase = random.Next(1,5);
			vortexEffect.radius = new Vector2((float)random.Next(0,500)/100,(float)random.Next(0,500)/100);
			vortexEffect.angle = random.Next(-15,15);
		}
	}

	void UpdateStrength()
	{
		// Strength rounded to a whole number; a larger strength slows the phase.
		speedDivisor = (int)Math.Round(strength);
	}

	void Start()
	{
		GameObject camera = GameObject.Find("Main Camera");

		// Create twist effect
		vortexEffect = camera.AddComponent(typeof(VortexEffect)) as VortexEffect;
		vortexEffect.shader = Shader.Find("Hidden/Twist Effect"); 

		// Create Glow Effect
		if (camera.GetComponent(typeof (GlowEffect)) == null)
		{
			glowEffect = (GlowEffect)camera.AddComponent(typeof(GlowEffect));
			glowEffect.blurShader = Shader.Find("Hidden/BlurAndFlares");
			glowEffect.downsampleShader = Shader.Find("Hidden/Glow Downsample");
			glowEffect.compositeShader = Shader.Find("Hidden/GlowCompose");
		}

		// Create Noise Effect
		noiseEffect = (NoiseEffect)camera.AddComponent(typeof(NoiseEffect));
		noiseEffect.shaderRGB = Shader.Find("Hidden/Noise Shader RGB");
		noiseEffect.shaderYUV = Shader.Find("Hidden/Noise Shader YUV");
		noiseEffect.grainTexture = Resources.Load("DrugEffect") as Texture;
		noiseEffect.scratchTexture = Resources.Load("DrugEffect") as Texture;
	}

	void OnDestroy()
	{
		// Destroy other effects
		if (glowEffect != null) 
		{
			UnityEngine.Object.Destroy(glowEffect);	
		}

		UnityEngine.Object.Destroy(noiseEffect);
		UnityEngine.Object.Destroy(vortexEffect);

	}


}
