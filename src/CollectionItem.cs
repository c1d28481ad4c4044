using System.Collections.Generic;

/// <summary>
/// An item of a collection; a collection keeps its active entries, first entry first.
/// </summary>
public class CollectionItem
{
    protected List<CollectionItem> OEADBPPLDFB = new List<CollectionItem>();
}
