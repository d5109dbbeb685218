// Stand-in for the maker's GalraNo.Core.AppConfigFile: the key/value settings of one section of an
// XML file, <configuration><SECTION><add key="K" value="V"/></SECTION></configuration>.
namespace GalraNo.Core
{
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// One section of a settings file; a missing file is an empty section and a missing key reads null.
    /// </summary>
    public class AppConfigFile
    {
        private string m_path;
        private XDocument m_document;
        private XElement m_section;

        public AppConfigFile(string path, string section)
        {
            this.m_path = path;
            this.m_document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("configuration"));
            this.m_section = this.m_document.Root.Element(section);
            if (this.m_section == null)
            {
                this.m_section = new XElement(section);
                this.m_document.Root.Add(this.m_section);
            }
        }

        public string this[string key]
        {
            get
            {
                XElement item = this.Find(key);
                return item == null ? null : (string)item.Attribute("value");
            }
            set
            {
                XElement item = this.Find(key);
                if (item == null)
                {
                    this.m_section.Add(new XElement("add", new XAttribute("key", key), new XAttribute("value", value)));
                }
                else
                {
                    item.SetAttributeValue("value", value);
                }
            }
        }

        public void RemoveItem(string key)
        {
            XElement item = this.Find(key);
            if (item != null)
            {
                item.Remove();
            }
        }

        /// <summary>
        /// Writes the whole file back.
        /// </summary>
        public void SaveFile()
        {
            this.m_document.Save(this.m_path);
        }

        private XElement Find(string key)
        {
            return this.m_section.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);
        }
    }
}
