/// <summary>
/// Checks two byte arrays for equal length and contents, returning false at the first difference.
/// </summary>
internal class ByteArrayComparer
{
	public static bool CompareArray(byte[] left, byte[] right)
	{
		int num = left.Length;
		if (num != right.Length)
		{
			return false;
		}
		for (int i = 0; i < num; i++)
		{
			if (left[i] != right[i])
			{
				return false;
			}
		}
		return true;
	}
}
