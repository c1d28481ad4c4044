/*
 * Solves a*x^2 + b*x + c = 0. It returns false with both roots at float.MaxValue when the
 * discriminant is negative, and otherwise returns true with root1 <= root2.
 */
using UnityEngine;

public static class QuadraticSolver
{
    public static bool SolveQuadratic(float a, float b, float c, out float root1, out float root2)
    {
        float num = b * b - 4f * a * c;
        if (num < 0f)
        {
            root1 = (root2 = float.MaxValue);
            return false;
        }
        if (num == 0f)
        {
            root1 = (root2 = -b / (2f * a));
            return true;
        }
        float num2 = 2f * a;
        float num3 = Mathf.Sqrt(num);
        root1 = (-b + num3) / num2;
        root2 = (-b - num3) / num2;
        // Sorts the roots into ascending order. For example, a=1, b=-3, c=2 yields 2 then 1, which
        // are swapped to 1 and 2.
        if (root1 > root2)
        {
            float temp = root1;
            root1 = root2;
            root2 = temp;
        }
        return true;
    }
}
