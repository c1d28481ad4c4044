// Stand-in for the patcher asset's build version (renamed): a dotted version, compared part by part.
using System;

public class BuildVersion : IComparable<BuildVersion>
{
    private readonly string text;
    private readonly string[] parts;

    public BuildVersion(string version)
    {
        text = version.Trim();
        parts = text.Split('.');
    }

    public int CompareTo(BuildVersion other)
    {
        for (int i = 0; i < Math.Max(parts.Length, other.parts.Length); i++)
        {
            string a = i < parts.Length ? parts[i] : "0", b = i < other.parts.Length ? other.parts[i] : "0";
            long x, y;
            int c = long.TryParse(a, out x) && long.TryParse(b, out y) ? x.CompareTo(y) : string.CompareOrdinal(a, b);
            if (c != 0) return c;
        }
        return 0;
    }

    public bool Equals(BuildVersion other)
    {
        return other != null && CompareTo(other) == 0;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as BuildVersion);
    }

    public override int GetHashCode()
    {
        return text.GetHashCode();
    }

    public override string ToString()
    {
        return text;
    }
}
