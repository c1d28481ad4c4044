// Stand-in for Kronnect's Global Snow: the camera component holds its snow and frost settings; no snow is drawn and footprints are not stamped.
using UnityEngine;

namespace GlobalSnowEffect
{
    public class GlobalSnow : MonoBehaviour
    {
        private static GlobalSnow instance;

        public Camera sceneCamera;
        public Material composeMat;
        public Material distantSnowMat;
        public bool showSnowInSceneView;
        public bool addDistanceSnowLayer;
        public bool disableDistanceShading;
        public bool altitudeMode;
        public bool includeFrost;
        public float frostIntensity;
        public float frostAmount;
        public float frostThickness;
        public float frostFallOff;

        public static GlobalSnow Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<GlobalSnow>();
                }
                return instance;
            }
        }

        public void FootprintAt(Vector3 position, Vector3 forward)
        {
        }
    }
}
