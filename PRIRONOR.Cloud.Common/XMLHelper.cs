using System;
using System.Xml;

namespace PRIRONOR.Cloud.Common
{
    public class XmlHelper
    {
        #region Data Members

        private XmlDocument _xdoc;
        #endregion
        #region Constructors
        public XmlHelper()
        {
        }

        #endregion
        # region Public Methods

        public void Load(string xmlstr)
        {
            // Replaces any earlier document. Malformed XML throws from LoadXml.
            _xdoc = new XmlDocument();
            _xdoc.LoadXml(xmlstr);
        }

        public string GetNodeInnerText(string xpath)
        {
            return GetNodeInnerText(_xdoc.DocumentElement, xpath);
        }

        public string GetNodeInnerText(XmlNode node, string xpath)
        {
            // Returns "" when the node is missing or the XPath is invalid.
            string s = "";
            try {
                s = node.SelectSingleNode(xpath).InnerText;
            }
            catch { }
            return s;
        }

        public XmlNodeList GetRows()
        {
            // Path is built from the root name, e.g. root "Response" gives "/Response/Rows/Row".
            return SelectNodes("/" + _xdoc.DocumentElement.Name + "/Rows/Row");
        }

        /// <summary>
        /// Returns the first "/[root]/Rows/Row" node you see in most web API results.
        /// </summary>
        /// <returns>null if it does not exist</returns>
        public XmlNode GetFirstRow()
        {
            XmlNodeList nl = GetRows();
            if (nl.Count > 0) return nl[0];
            else return null;
        }

        /// <summary>
        /// Retrieves the result string of the first row.
        /// </summary>
        /// <returns>String could be "SUCCESS" or "FAILURE", and null 
        /// if the row doesn't exist or does not have a "result" member.</returns>
        public string GetFirstRowResult()
        {
            return GetFirstRow().SafeInnerText("result");
        }

        public XmlNode SelectSingleNode(string xpath)
        {
            XmlNode node = null;
            try {
                // Returns null when nothing matches, the XPath is invalid, or no document has been
                // loaded.
                node = _xdoc.DocumentElement.SelectSingleNode(xpath);
            }
            catch { }
            return node;
        }

        public XmlNodeList SelectNodes(string xpath)
        {
            XmlNodeList nl = null;
            try {
                nl = _xdoc.DocumentElement.SelectNodes(xpath);
            }
            catch { }
            return nl;
        }

        # endregion
    }
}
