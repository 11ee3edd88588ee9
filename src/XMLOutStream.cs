using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace XMLTool
{
    /// <summary>
    /// Writes a save file as XML: Start opens an element, Content adds a child element with one
    /// value, End closes the last opened element, Serialize gives the text. Tag names may be any
    /// text (save-file roots are encrypted names); they are encoded into valid XML names.
    /// </summary>
    public class XMLOutStream
    {
        /// <summary>
        /// Marks an element that holds a null string, so it reads back as null and not "".
        /// </summary>
        public const string strNullAttribute = "null";

        private XmlDocument doc = new XmlDocument();
        private Stack<XmlElement> openStack = new Stack<XmlElement>();

        public XMLOutStream()
        {
        }

        /// <summary>
        /// Opens an element inside the current one (or as the root); returns this stream.
        /// </summary>
        public XMLOutStream Start(string tag)
        {
            XmlElement element = doc.CreateElement(XmlConvert.EncodeLocalName(tag));
            if (openStack.Count > 0)
                openStack.Peek().AppendChild(element);
            else
                doc.AppendChild(element);
            openStack.Push(element);
            return this;
        }

        public XMLOutStream Content(string tag, int value)
        {
            return AddContent(tag, value.ToString(CultureInfo.InvariantCulture));
        }

        public XMLOutStream Content(string tag, string value)
        {
            return AddContent(tag, value);
        }

        public XMLOutStream Content(string tag, bool value)
        {
            return AddContent(tag, value ? "true" : "false");
        }

        /// <summary>
        /// Closes the element opened last.
        /// </summary>
        public XMLOutStream End()
        {
            openStack.Pop();
            return this;
        }

        /// <summary>
        /// The document as one line of XML without a declaration.
        /// </summary>
        public string Serialize()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = false;
            settings.NewLineHandling = NewLineHandling.Entitize;
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(sb, CultureInfo.InvariantCulture), settings))
            {
                doc.Save(writer);
            }
            return sb.ToString();
        }

        private XMLOutStream AddContent(string tag, string value)
        {
            XmlElement element = doc.CreateElement(XmlConvert.EncodeLocalName(tag));
            if (value == null)
                element.SetAttribute(strNullAttribute, "true");
            else if (value.Length > 0)
                element.AppendChild(doc.CreateTextNode(value));
            openStack.Peek().AppendChild(element);
            return this;
        }
    }
}
