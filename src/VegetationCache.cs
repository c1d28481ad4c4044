/*
 * Keeps, for each entry of Package.VegetationInfoList at the same index, a list of instance
 * matrices and an instance buffer. InitCache builds and presizes both; ClearCache empties them in
 * place and needs InitCache to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using AwesomeTechnologies;

public class VegetationCache
{
    public VegetationPackage Package;
    public VegetationSettings Settings;
    public float AreaSize;

    public List<List<Matrix4x4>> MatrixLists;
    public List<InstanceBuffer<Matrix4x4>> IndirectBuffers;

    public void ClearCache()
    {
        // Indexes both lists by item position, so they must still match the package's item count.
        for (var i = 0; i <= Package.VegetationInfoList.Count - 1; i++)
        {
            MatrixLists[i].Clear();
            IndirectBuffers[i].Clear();
        }
    }

    public void InitCache()
    {
        MatrixLists = new List<List<Matrix4x4>>(Package.VegetationInfoList.Count);
        IndirectBuffers = new List<InstanceBuffer<Matrix4x4>>(Package.VegetationInfoList.Count);

        for (var i = 0; i <= Package.VegetationInfoList.Count - 1; i++)
        {
            var densityValue = VegetationSettings.GetVegetationItemDensity(
                Package.VegetationInfoList[i].VegetationType, Settings);
            // Flooring density at 0.01 keeps the division below finite.
            if (densityValue < 0.01f)
            {
                densityValue = 0.01f;
            }
            // Example: SampleDistance 2, density 0.5, AreaSize 100 gives radius 4 (clamped to
            // 0.1..50), then 25 by 25 cells, capacity 625.
            var maxRadius = Mathf.Clamp(Package.VegetationInfoList[i].SampleDistance/densityValue, 0.1f,
                AreaSize / 2);

            var xCount = Mathf.CeilToInt(AreaSize / maxRadius);
            var zCount = Mathf.CeilToInt(AreaSize / maxRadius);

            var size = xCount*zCount;
            // Only play-mode instanced-indirect items size the buffer; all others size the matrix
            // list instead.
            if (!Application.isPlaying)
            {
                MatrixLists.Add(new List<Matrix4x4>(size));
                IndirectBuffers.Add(new InstanceBuffer<Matrix4x4>(0));
            }
            else if (Package.VegetationInfoList[i].VegetationRenderType == VegetationRenderType.InstancedIndirect)
            {
                MatrixLists.Add(new List<Matrix4x4>(0));
                IndirectBuffers.Add(new InstanceBuffer<Matrix4x4>(size));
            }
            else
            {
                MatrixLists.Add(new List<Matrix4x4>(size));
                IndirectBuffers.Add(new InstanceBuffer<Matrix4x4>(0));
            }
        }
    }
}
