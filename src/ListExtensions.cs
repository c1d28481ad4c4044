using System.Collections.Generic;

/// <summary>
/// List helpers: ToList copies a sequence into a new list.
/// </summary>
public static class ListExtensions
{
    public static List<T> ToList<T>(IEnumerable<T> source)
    {
        return new List<T>(source);
    }
}
