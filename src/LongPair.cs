/// <summary>
/// Mutable pair of two longs; both fields stay public and writable after construction.
/// </summary>
public struct LongPair
{
    public long First, Second;
    public LongPair(long first, long second)
    {
        First = first;
        Second = second;
    }
}
