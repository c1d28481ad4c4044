// Stand-in for EZ Camera Shake: the shaker keeps its shake instances and their fade state; the camera is not moved.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class ShakeInstance
    {
        public float Magnitude;
        public float Roughness;
        public bool DeleteOnInactive;
        private float fadeInDuration;
        private float fadeOutDuration;
        private bool fadingOut;

        public ShakeInstance(float magnitude, float roughness, float fadeInTime)
        {
            Magnitude = magnitude;
            Roughness = roughness;
            fadeInDuration = fadeInTime;
        }

        public void StartFadeIn(float fadeInTime)
        {
            fadingOut = false;
            fadeInDuration = fadeInTime;
        }

        public void StartFadeOut(float fadeOutTime)
        {
            fadingOut = true;
            fadeOutDuration = fadeOutTime;
        }
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        public Vector3 DefaultPosInfluence;
        public Vector3 DefaultRotInfluence;
        private readonly List<ShakeInstance> shakes = new List<ShakeInstance>();

        private void Awake()
        {
            Instance = this;
        }

        public ShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            ShakeInstance shake = new ShakeInstance(magnitude, roughness, fadeInTime);
            shakes.Add(shake);
            return shake;
        }
    }
}
