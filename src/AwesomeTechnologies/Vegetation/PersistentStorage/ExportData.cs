/*
 * Groups persistent vegetation cells, instance info and a byte list in one [System.Serializable]
 * object, so Unity can serialize all three together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies.Vegetation.PersistentStorage
{
    [System.Serializable]
    public class ExportData
    {
        public List<PersistentVegetationCell> PersistentVegetationCellList;
        public List<PersistentVegetationInstanceInfo> PersistentVegetationInstanceInfoList;
        public List<byte> PersistentVegetationInstanceSourceList;
    }
}
