/*
 * Holds one Wi-Fi scan entry, with version strings defaulting to "0.0.0", and offers generic
 * helpers that round-trip any type through XML.
 */
using System.IO;
using System.Xml.Serialization;

namespace ASCOM.DalroTix
{
    public class WiFiScanResult
    {
        public string HubFirmwareVersion { get; set; } = "0.0.0";
        public string WiFiFirmwareVersion { get; set; } = "0.0.0";
        public int CurrentNetworkIndex { get; set; }
        public int ScanID { get; set; }
        public int FoundNetworkCount { get; set; }
        public int IndexedNetworkSecurityMode { get; set; }
        public int IndexedNetworkType { get; set; }
        public string IndexedNetworkSSID { get; set; } = string.Empty;
        public int IndexedNetworkSignalStrengh { get; set; }

        /// <summary>
        /// Malformed XML or a root element that does not match T makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static T Deserialize<T>(string toDeserialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            return (T)xmlSerializer.Deserialize(new StringReader(toDeserialize));
        }

        /// <summary>
        /// Writing to a StringWriter makes the XML declaration report UTF-16 encoding.
        /// </summary>
        public static string Serialize<T>(T toSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            StringWriter textWriter = new StringWriter();

            xmlSerializer.Serialize(textWriter, toSerialize);
            return textWriter.ToString();
        }
    }
}
