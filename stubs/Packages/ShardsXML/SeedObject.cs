// Stand-in for the game maker's ShardsXML map data: the permanent objects file that ClientObjectManager reads with XmlSerializer.
using System.Xml.Serialization;

namespace ShardsXML.SeedObject
{
    // <WorldTemplateObjects><StaticObject ObjectCreationParams="..."/><Object ID="1" OnState="0"/></WorldTemplateObjects>
    [XmlRoot("WorldTemplateObjects")]
    public class WorldTemplateObjects
    {
        [XmlElement("StaticObject", typeof(WorldTemplateObjectsStaticObject))]
        [XmlElement("Object", typeof(ObjectData))]
        public object[] Items;
    }

    // ObjectCreationParams: fields split on U+FF80; the second is the permanent object's id.
    public class WorldTemplateObjectsStaticObject
    {
        [XmlAttribute]
        public string ObjectCreationParams;
    }

    public class ObjectData
    {
        [XmlAttribute]
        public uint ID;

        [XmlAttribute]
        public byte OnState;
    }
}
