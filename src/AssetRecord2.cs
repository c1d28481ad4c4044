/*
 * Holds one asset entry parsed from a delimited line and builds its archive and pix file names
 * from the base and variant.
 */
using System;

internal class AssetRecord2
{
	public AssetRecord2(string line)
	{
		try
		{
			// Expects at least four fields; fewer makes indexing throw.
			string[] array = line.Split(new char[]
			{
				PatcherConfig.ArrowChar
			});
			this.BaseName = new BuildVersion(array[0]);
			this.Variant = new BuildVersion(array[1]);
			this.FilePath = array[2];
			// Strips line breaks so Enum.Parse sees only the format name.
			this.Quality = (ArchiveFormat)Enum.Parse(typeof(ArchiveFormat), array[3].Replace("\n", "").Replace("\r", ""));
		}
		catch (Exception ex)
		{
			// On failure only the message is logged; fields set before the error keep their
			// values.
			Logger.Log(ex.Message);
		}
	}

	/// <summary>
	/// FilePath and Quality stay at their defaults.
	/// </summary>
	public AssetRecord2(BuildVersion baseName, BuildVersion variant)
	{
		this.BaseName = baseName;
		this.Variant = variant;
	}

	public string ArchiveFileName { get { return this.BaseName + "_" + this.Variant + ".archive"; } }

	public string PixFileName { get { return this.BaseName + "_" + this.Variant + ".pix"; } }

	public string BaseVariantKey { get { return this.BaseName + "_" + this.Variant; } }

	public BuildVersion BaseName;

	public BuildVersion Variant;

	public string FilePath;

	public ArchiveFormat Quality;
}
