using System;
using System.Collections.Generic;

/// <summary>
/// Orders entries ascending by Checksum; equal keys compare as zero, so an unstable sort may reorder
/// them.
/// </summary>
class SortKeyComparer: IComparer<ChunkEntry>
{
    public int Compare(ChunkEntry left, ChunkEntry right) { return left.Checksum.CompareTo(right.Checksum); }
}
