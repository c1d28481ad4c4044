/*
 * Unity component that stores a VegetationItemInfo reference on its GameObject.
 */
using UnityEngine;

namespace AwesomeTechnologies.Vegetation
{
    public class RuntimeObjectInfo : MonoBehaviour
    {
        public VegetationItemInfo VegetationItemInfo;
    }
}
