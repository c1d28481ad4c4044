/*
 * Builds and owns the GPU buffers used to draw one vegetation model's instances with indirect
 * instanced rendering. A caller hands over a matrix list through AddMatrixList, which marks the
 * renderer dirty. UpdateComputeBuffer then rebuilds everything once through CreateComputeBuffer.
 * That rebuild frees the old buffers, uploads the matrices, fills a per-instance data buffer on
 * the GPU or the CPU, and writes one indirect-argument buffer per submesh of each of three LODs
 * through SetArgBuffers. OnDisable frees the GPU buffers, and ModelInfo must be set before a
 * rebuild because submesh counts come from its meshes.
 */
using System;
using System.Collections.Generic;
using AwesomeTechnologies;
using UnityEngine;

public class IndirectInstanceRenderer
{
    public IndirectInstanceRenderer(bool enabled)
    {
        this.Enabled = enabled;
    }

    /// <summary>
    /// Rebuilds every GPU buffer from Matrices, releasing the previous ones first so repeated
    /// rebuilds do not keep old GPU memory alive. With zero instances it stops after the release,
    /// leaving both data buffers null and the argument lists empty.
    /// </summary>
    private void CreateComputeBuffer(bool useComputeShader)
    {
        if (this.InstanceBuffer != null)
        {
            this.InstanceBuffer.Release();
        }
        this.InstanceBuffer = null;
        if (this.MatrixBuffer != null)
        {
            this.MatrixBuffer.Release();
        }
        this.MatrixBuffer = null;
        this.ReleaseArgsBuffers();
        // A fresh property block on each rebuild, so it only references the new InstanceBuffer.
        this.PropertyBlock = new MaterialPropertyBlock();
        int count = this.Matrices.CAKBPBGBJJK;
        this.InstanceCount = count;
        if (count > 0)
        {
            // One argument buffer per submesh, since each submesh is drawn with its own index
            // range; a stride of ArgsData.Length * 4 gives 20 bytes for the five uints.
            for (int i = 0; i <= this.ModelInfo.VegetationMeshLod0.subMeshCount - 1; i++)
            {
                ComputeBuffer computeBuffer = new ComputeBuffer(1, this.ArgsData.Length * 4, ComputeBufferType.IndirectArguments);
                this.ArgsLod0Buffers.Add(computeBuffer);
            }
            for (int i = 0; i <= this.ModelInfo.VegetationMeshLod1.subMeshCount - 1; i++)
            {
                ComputeBuffer computeBuffer = new ComputeBuffer(1, this.ArgsData.Length * 4, ComputeBufferType.IndirectArguments);
                this.ArgsLod1Buffers.Add(computeBuffer);
            }
            for (int i = 0; i <= this.ModelInfo.VegetationMeshLod2.subMeshCount - 1; i++)
            {
                ComputeBuffer computeBuffer = new ComputeBuffer(1, this.ArgsData.Length * 4, ComputeBufferType.IndirectArguments);
                this.ArgsLod2Buffers.Add(computeBuffer);
            }
            // The kernel is dispatched in groups of 32; for 100 instances, 100 / 32 = 3.125 rounds
            // up to 4 groups, or 128 threads.
            this._threadGroupCount = Mathf.CeilToInt((float)count / 32f);
            // A stride of 64 bytes is one Matrix4x4 of 16 floats, and 144 bytes equals two
            // matrices plus one Vector4, the three fields filled in the CPU path below. Both
            // buffers are sized by FHOHBIPHELL.Length, while the instance count uses CAKBPBGBJJK.
            this.MatrixBuffer = new ComputeBuffer(this.Matrices.FHOHBIPHELL.Length, 64);
            this.InstanceBuffer = new ComputeBuffer(this.Matrices.FHOHBIPHELL.Length, 144);
            this.MatrixBuffer.SetData(this.Matrices.FHOHBIPHELL);
            this.PropertyBlock.SetBuffer("IndirectShaderDataBuffer", this.InstanceBuffer);
            // The GPU path needs both device support and the caller's request; otherwise the same
            // per-instance data is built on the CPU.
            if (SystemInfo.supportsComputeShaders && useComputeShader)
            {
                // Resources.Load looks the shader up by name under a Resources folder.
                ComputeShader computeShader = (ComputeShader)Resources.Load("CreateInverseMatrix");
                int kernelIndex = computeShader.FindKernel("CreateInverseMatrix");
                computeShader.SetBuffer(kernelIndex, "positionBuffer", this.MatrixBuffer);
                computeShader.SetBuffer(kernelIndex, "IndirectShaderDataBuffer", this.InstanceBuffer);
                computeShader.Dispatch(kernelIndex, this._threadGroupCount, 1, 1);
            }
            else
            {
                // In the CPU path each entry stores the instance matrix and its inverse, with
                // ClipParameters zeroed.
                InstanceBuffer<CameraState> instanceData = new InstanceBuffer<CameraState>(this.Matrices.CAKBPBGBJJK);
                for (int j = 0; j <= this.Matrices.CAKBPBGBJJK - 1; j++)
                {
                    CameraState item = new CameraState
                    {
                        ViewMatrix = this.Matrices[j],
                        ProjectionMatrix = this.Matrices[j].inverse,
                        ClipParameters = Vector4.zero
                    };
                    instanceData.Add(item);
                }
                this.InstanceBuffer.SetData(instanceData.FHOHBIPHELL);
            }
            // Argument buffers are filled last, once InstanceCount has been set for this rebuild.
            this.SetArgBuffers();
        }
    }

    /// <summary>
    /// Writes draw arguments per submesh, putting index count, instance count and index start in
    /// slots 0 to 2. This class never writes slots 3 and 4, so base vertex and start instance stay
    /// zero. It returns early when any LOD list is empty, for example before the first rebuild or
    /// after one with no instances. ArgsData is reused as scratch for every upload.
    /// </summary>
    public void SetArgBuffers()
    {
        if (this.ArgsLod0Buffers.Count == 0 || this.ArgsLod1Buffers.Count == 0 || this.ArgsLod2Buffers.Count == 0)
        {
            return;
        }
        for (int i = 0; i <= this.ModelInfo.VegetationMeshLod0.subMeshCount - 1; i++)
        {
            this.ArgsData[0] = this.ModelInfo.VegetationMeshLod0.GetIndexCount(i);
            this.ArgsData[1] = (uint)this.InstanceCount;
            this.ArgsData[2] = this.ModelInfo.VegetationMeshLod0.GetIndexStart(i);
            this.ArgsLod0Buffers[i].SetData(this.ArgsData);
        }
        for (int i = 0; i <= this.ModelInfo.VegetationMeshLod1.subMeshCount - 1; i++)
        {
            this.ArgsData[0] = this.ModelInfo.VegetationMeshLod1.GetIndexCount(i);
            this.ArgsData[1] = (uint)this.InstanceCount;
            this.ArgsData[2] = this.ModelInfo.VegetationMeshLod1.GetIndexStart(i);
            this.ArgsLod1Buffers[i].SetData(this.ArgsData);
        }
        for (int i = 0; i <= this.ModelInfo.VegetationMeshLod2.subMeshCount - 1; i++)
        {
            this.ArgsData[0] = this.ModelInfo.VegetationMeshLod2.GetIndexCount(i);
            this.ArgsData[1] = (uint)this.InstanceCount;
            this.ArgsData[2] = this.ModelInfo.VegetationMeshLod2.GetIndexStart(i);
            this.ArgsLod2Buffers[i].SetData(this.ArgsData);
        }
    }

    /// <summary>
    /// Releases each argument buffer and then clears the lists, so the next rebuild indexes only
    /// new buffers by submesh.
    /// </summary>
    private void ReleaseArgsBuffers()
    {
        for (int i = 0; i <= this.ArgsLod0Buffers.Count - 1; i++)
        {
            if (this.ArgsLod0Buffers[i] != null)
            {
                this.ArgsLod0Buffers[i].Release();
            }
        }
        for (int j = 0; j <= this.ArgsLod1Buffers.Count - 1; j++)
        {
            if (this.ArgsLod1Buffers[j] != null)
            {
                this.ArgsLod1Buffers[j].Release();
            }
        }
        for (int k = 0; k <= this.ArgsLod2Buffers.Count - 1; k++)
        {
            if (this.ArgsLod2Buffers[k] != null)
            {
                this.ArgsLod2Buffers[k].Release();
            }
        }
        this.ArgsLod0Buffers.Clear();
        this.ArgsLod1Buffers.Clear();
        this.ArgsLod2Buffers.Clear();
    }

    /// <summary>
    /// Rebuilds only when dirty, so calling this every frame costs nothing until the data changes.
    /// </summary>
    public void UpdateComputeBuffer(bool useComputeShader)
    {
        if (this._isDirty)
        {
            this.CreateComputeBuffer(useComputeShader);
            this._isDirty = false;
        }
    }

    public void SetDirty()
    {
        this._isDirty = true;
    }

    /// <summary>
    /// Frees the GPU buffers without setting the dirty flag, so a later UpdateComputeBuffer
    /// rebuilds only after SetDirty or AddMatrixList.
    /// </summary>
    public void OnDisable()
    {
        if (this.InstanceBuffer != null)
        {
            this.InstanceBuffer.Release();
        }
        this.InstanceBuffer = null;
        if (this.MatrixBuffer != null)
        {
            this.MatrixBuffer.Release();
        }
        this.MatrixBuffer = null;
        this.ReleaseArgsBuffers();
    }

    /// <summary>
    /// Defers the upload to the next UpdateComputeBuffer.
    /// </summary>
    public void AddMatrixList(InstanceBuffer<Matrix4x4> matrixList)
    {
        this.Matrices = matrixList;
        this._isDirty = true;
    }

    public bool Enabled;

    public VegetationItemModelInfo ModelInfo;

    public InstanceBuffer<Matrix4x4> Matrices;

    [NonSerialized]
    public List<ComputeBuffer> ArgsLod0Buffers = new List<ComputeBuffer>();

    [NonSerialized]
    public List<ComputeBuffer> ArgsLod1Buffers = new List<ComputeBuffer>();

    [NonSerialized]
    public List<ComputeBuffer> ArgsLod2Buffers = new List<ComputeBuffer>();

    /// <summary>
    /// Five-uint scratch array matching the indirect-arguments layout; readonly keeps the reference
    /// fixed, though its elements are overwritten.
    /// </summary>
    [NonSerialized]
    public readonly uint[] ArgsData = new uint[5];

    private bool _isDirty;

    /// <summary>
    /// Set on each rebuild to the matrix count and copied into slot 1 of every argument buffer.
    /// </summary>
    public int InstanceCount;

    public ComputeBuffer MatrixBuffer;

    public ComputeBuffer InstanceBuffer;

    public MaterialPropertyBlock PropertyBlock;

    /// <summary>
    /// Set on each rebuild that has instances and used as the dispatch size.
    /// </summary>
    private int _threadGroupCount;
}
