// Stand-in for the helper library ToolLib: shared entries, value and XML helpers, tooltips.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace ToolLib
{
    /// <summary>Process-wide key/value entries, shared by the screen's pages.</summary>
    public static class GlobalDataManager
    {
        private static readonly Dictionary<string, object> entries = new Dictionary<string, object>();

        public static void SetEntry(string key, object value)
        {
            lock (entries) entries[key] = value;
        }

        /// <summary>The entry of the key, null when there is none.</summary>
        public static object GetEntry(string key)
        {
            lock (entries) return entries.TryGetValue(key, out object value) ? value : null;
        }

        public static void RemoveEntriesStartingWithId(string prefix)
        {
            lock (entries)
            {
                foreach (string key in entries.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).ToList())
                    entries.Remove(key);
            }
        }
    }

    public static class Tools
    {
        /// <summary>True when the text is a whole number (digits only) within min..max.</summary>
        public static bool IsValueInRange(string text, int min, int max)
        {
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out int value)
                && value >= min && value <= max;
        }

        /// <summary>The attribute of each such element in an XML fragment; null when there is none.</summary>
        public static string[] ExtractAttributeFromElementList(string xml, string element, string attribute)
        {
            var result = new List<string>();
            if (!string.IsNullOrEmpty(xml))
            {
                var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                {
                    while (reader.Read())
                    {
                        string value = reader.NodeType == XmlNodeType.Element && reader.Name == element ? reader.GetAttribute(attribute) : null;
                        if (value != null) result.Add(value);
                    }
                }
            }
            return result.Count > 0 ? result.ToArray() : null;
        }
    }

    public static class XmlHelper
    {
        private const string XmlnsUri = "http://www.w3.org/2000/xmlns/";

        /// <summary>Binds every namespace declared in the document under its prefix with a leading
        /// underscore ("par" -> "_par", the default namespace -> "_").</summary>
        public static void AddNamespaces(XmlDocument doc, out XmlNamespaceManager nsmgr)
        {
            nsmgr = new XmlNamespaceManager(doc.NameTable);
            foreach (XmlElement element in doc.GetElementsByTagName("*"))
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    if (attribute.NamespaceURI == XmlnsUri)
                        nsmgr.AddNamespace("_" + (attribute.Prefix == "xmlns" ? attribute.LocalName : ""), attribute.Value);
                }
            }
        }

        /// <summary>The XML (its root element) indented, lines separated by "\n".</summary>
        public static string XmlFormat(string xml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            var text = new StringBuilder();
            var settings = new XmlWriterSettings { Indent = true, NewLineChars = "\n", OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(text, settings))
                doc.DocumentElement.WriteTo(writer);
            return text.ToString();
        }

        public static string BeautifyXml(string xml)
        {
            return XmlFormat(xml);
        }
    }

    /// <summary>Tooltips for plain controls, through one ToolTip it owns.</summary>
    public class ToolTipHelper
    {
        private readonly ToolTip toolTip = new ToolTip();

        public void AddToolTip(Control control, string text)
        {
            toolTip.SetToolTip(control, text);
        }
    }
}
