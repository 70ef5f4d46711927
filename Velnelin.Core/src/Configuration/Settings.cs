/*
 * Maps the settings XML for XmlSerializer: a settings root with a plugins list whose add elements
 * each become a ComponentInfo holding a name, type name, enabled flag and configuration file path.
 */
using System.Xml.Serialization;

namespace Velnelin.Core.Configuration
{
    [XmlRoot("settings")]
    public sealed class Settings
    {
        [XmlArray("plugins")]
        [XmlArrayItem("add")]
        public ComponentInfo[] Plugins;

        public sealed class ComponentInfo
        {
            [XmlElement("name")]
            public string Name;

            [XmlElement("type")]
            public string FullTypeName;

            [XmlElement("enabled")]
            public bool Enabled;

            [XmlElement("configuration.file")]
            public string ConfigurationFilePath;
        }
    }
}
