/*
 * Reads an XML file into a wrapper that finds elements by name anywhere below the root and returns
 * their text. Load returns null when the file is missing or fails to parse, so callers check for
 * null first. GetNodeValue reads one element's text, and GetNodesValue turns repeated records into
 * name-to-text dictionaries.
 */
namespace Update
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    public class XmlLoader
    {
        private XmlElement m_Root;
        private string m_szFileName = string.Empty;

        /// <summary>
        /// Depth-first search in document order over the descendants of element, excluding element
        /// itself. The first matching name wins, so a nested match inside an earlier sibling beats
        /// a later direct child.
        /// </summary>
        private XmlElement GetNode(XmlElement element, string name)
        {
            try
            {
                foreach (XmlNode node in element.ChildNodes)
                {
                    XmlElement child = node as XmlElement;
                    if (child != null)
                    {
                        if (child.Name == name)
                        {
                            return child;
                        }
                        if (child.ChildNodes.Count > 0)
                        {
                            XmlElement found = this.GetNode(child, name);
                            if (found != null)
                            {
                                return found;
                            }
                        }
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        public string GetNodeValue(string name)
        {
            // A missing node yields an empty string rather than null.
            XmlElement node = this.GetNode(this.m_Root, name);
            if (node != null)
            {
                return node.InnerText;
            }
            return string.Empty;
        }

        /// <summary>
        /// Finds the first nodeName element, and for each direct child named subName maps its child
        /// elements' names to their text. For
        /// &lt;UpdataFiles&gt;&lt;File&gt;&lt;Name&gt;a.dll&lt;/Name&gt;&lt;Version&gt;1.2&lt;/Version&gt;&lt;/File&gt;&lt;/UpdataFiles&gt;
        /// this gives one dictionary with Name and Version. A repeated child name within one record
        /// throws from Dictionary.Add.
        /// </summary>
        public List<Dictionary<string, string>> GetNodesValue(string nodeName, string subName)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            XmlElement node = this.GetNode(this.m_Root, nodeName);
            if ((node != null) && (node.ChildNodes.Count > 0))
            {
                foreach (XmlElement subNode in node.ChildNodes.OfType<XmlElement>())
                {
                    if (subNode.Name == subName)
                    {
                        Dictionary<string, string> item = new Dictionary<string, string>();
                        foreach (XmlElement valueNode in subNode.ChildNodes.OfType<XmlElement>())
                        {
                            item.Add(valueNode.Name, valueNode.InnerText);
                        }
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        public static XmlLoader Load(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    AppLog.Error("xml file is not exist!FileName: " + filePath);
                    return null;
                }
                XmlDocument document = new XmlDocument();
                // With a null resolver, external DTDs or entities referenced by the file are not
                // fetched.
                document.XmlResolver = null;
                document.Load(filePath);
                return new XmlLoader { 
                    m_Root = document.DocumentElement,
                    m_szFileName = filePath
                };
            }
            catch (Exception exception)
            {
                AppLog.Error(exception.Message);
            }
            return null;
        }
    }
}
