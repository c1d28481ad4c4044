// Stand-in for Octodiff's patch failure exception (renamed).
using System;

public class PatchException : Exception
{
    public PatchException(string message)
        : base(message)
    {
    }
}
