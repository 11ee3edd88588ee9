using System;
using System.Globalization;
using System.Xml;

namespace XMLTool
{
    /// <summary>
    /// Reads what XMLOutStream wrote. The stream stands on one element (the root at first);
    /// Content reads a child element of it and List walks the children with one name. A missing
    /// child gives 0, false or "".
    /// </summary>
    public class XMLInStream
    {
        private XmlElement current;

        public XMLInStream(string xmlText)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(xmlText);
            current = doc.DocumentElement;
        }

        private XMLInStream(XmlElement element)
        {
            current = element;
        }

        public XMLInStream Content(string tag, out int value)
        {
            XmlElement element = FindChild(tag);
            value = 0;
            if (element != null)
                int.TryParse(element.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return this;
        }

        public XMLInStream Content(string tag, out string value)
        {
            XmlElement element = FindChild(tag);
            if (element == null)
                value = string.Empty;
            else if (element.HasAttribute(XMLOutStream.strNullAttribute))
                value = null;
            else
                value = element.InnerText;
            return this;
        }

        public XMLInStream Content(string tag, out bool value)
        {
            XmlElement element = FindChild(tag);
            value = false;
            if (element != null)
            {
                string text = element.InnerText.Trim();
                value = string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            }
            return this;
        }

        /// <summary>
        /// Calls back once per child element named tag, in document order, with a stream on it.
        /// </summary>
        public XMLInStream List(string tag, Action<XMLInStream> callback)
        {
            string name = XmlConvert.EncodeLocalName(tag);
            foreach (XmlNode node in current.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == name)
                    callback(new XMLInStream(element));
            }
            return this;
        }

        private XmlElement FindChild(string tag)
        {
            if (current == null)
                return null;
            string name = XmlConvert.EncodeLocalName(tag);
            foreach (XmlNode node in current.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == name)
                    return element;
            }
            return null;
        }
    }
}
