/*
 * Keeps the Items list alongside OEADBPPLDFB: Clear empties both, ActiveCount counts Items, and
 * GetFirst reads the first entry of OEADBPPLDFB, or null when it is empty.
 */
using System.Collections.Generic;

public class ItemCollection : CollectionItem
{
    internal List<CollectionItem> Items = new List<CollectionItem>();
    
    public void Clear()
    {
        for (int i = 0; i < Items.Count; ++i)
            Items[i] = null;
        Items.Clear();
        OEADBPPLDFB.Clear();
    }

    public int ActiveCount
    {
        get
        {
            var elementsCount = Items.Count;
            // One is subtracted when the first entries differ: three items whose first entry is
            // not OEADBPPLDFB[0] count as two.
            if (elementsCount > 0 && OEADBPPLDFB[0] != Items[0])
                elementsCount -= 1;

            return elementsCount;
        }
    }

    new public CollectionItem GetFirst()
    {
        if (OEADBPPLDFB.Count > 0)
            return OEADBPPLDFB[0];
        else
            return null;
    }
}
