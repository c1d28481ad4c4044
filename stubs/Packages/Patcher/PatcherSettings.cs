// Stand-in for the patcher asset's settings file (renamed): XML settings that override PatcherConfig's URLs.
using System.IO;
using System.Xml.Serialization;

public class PatcherSettings
{
    public string BuildsUrl;
    public string PatcherUrl;

    public static T XmlDeserializeFromString<T>(string xml)
    {
        using (StringReader reader = new StringReader(xml))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }

    public void OverrideSettings()
    {
        if (!string.IsNullOrEmpty(BuildsUrl)) PatcherConfig.BuildsUrl = BuildsUrl;
        if (!string.IsNullOrEmpty(PatcherUrl)) PatcherConfig.PatcherUrl = PatcherUrl;
    }
}
