using System;
using System.IO;
using System.Xml;

namespace torneTec.Veos.Libraries.VeosCore.Tools
{
    /// <summary>
    /// Provides an helper class for reading a product label
    /// </summary>
    public static class ProductLabelHelper
    {
        /// <summary>
        /// Try to read the label from the core.
        /// </summary>
        /// <param name="filePath">The path to the core path</param>
        /// <param name="label">The text of the Label</param>
        public static bool TryGetLabel(string filePath, ref string label)
        {
            // filePath is treated as a directory; the label file name inside it is fixed.
            string labelFile = Path.Combine(filePath, "VeosPreReleaseInfo.xml");

            if (File.Exists(labelFile))
            {
                try
                {
                    var doc = new XmlDocument();
                    doc.Load(labelFile);
                    // GetAttribute returns an empty string when the attribute is missing, so that
                    // case and whitespace-only labels count as no label.
                    string readLabel = doc?.DocumentElement?.GetAttribute("Label");
                    if (!string.IsNullOrWhiteSpace(readLabel))
                    {
                        label = readLabel.Trim();
                        return true;
                    }
                }
                catch (Exception)
                {
                    // ignore, because it is not important if the value exits
                    return false;
                }
            }

            return false;
        }
    }
}
