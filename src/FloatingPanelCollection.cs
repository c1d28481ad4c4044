/*
 * Saves and loads a list of panel states as XML in the character's persistent data folder, and
 * Read rebuilds the collection from the file that Write last produced.
 */
using System.IO;
using System.Xml.Serialization;

[XmlRoot("FloatingPanelCollection")]
public class FloatingPanelCollection
{
    [XmlArray("FloatingPanels")]
    [XmlArrayItem("FloatingPanelXMLData")]
    public System.Collections.Generic.List<PanelState> FloatingPanels = new System.Collections.Generic.List<PanelState>();

    public static FloatingPanelCollection Read()
    {
        string path = System.IO.Path.Combine(ApplicationController.Instance.GetCharacterPersistentDataPath(true), "WindowData.xml");

        if (File.Exists(path))
        {
            XmlSerializer ser = new XmlSerializer(typeof(FloatingPanelCollection));

            FileStream fileStream = new FileStream(path, FileMode.Open);

            FloatingPanelCollection ret = ser.Deserialize(fileStream) as FloatingPanelCollection;

            fileStream.Close();

            return ret;
        }

        // With no saved file, Read returns an empty collection rather than null.
        return new FloatingPanelCollection();
    }

    public void Write()
    {
        string path = System.IO.Path.Combine(ApplicationController.Instance.GetCharacterPersistentDataPath(true), "WindowData.xml");

        XmlSerializer ser = new XmlSerializer(typeof(FloatingPanelCollection));

        // FileMode.Create truncates any existing file, so each call rewrites the whole collection.
        FileStream fileStream = new FileStream(path, FileMode.Create);

        ser.Serialize(fileStream, this);

        fileStream.Close();
    }
}
