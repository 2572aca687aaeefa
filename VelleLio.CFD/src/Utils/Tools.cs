/*
 * Collects static helpers for text, bytes, files and XML documents. StripDocumentAddendaNamespace
 * rewrites the raw XML text so known prefixes disappear before parsing, letting elements be found
 * by unprefixed names. StringToXMLParse instead loads the text through a UTF-8 stream. The
 * remaining methods convert between strings, UTF-8 bytes and file contents, remove accents, and
 * turn XML entities back into characters.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace VelleLio.CFD.Utils
{
    /// <summary>
    /// Utilerías para el manejo de cadenas, bytes, archivos y documentos XML.
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// Quita los prefijos de espacios de nombres del documento y de las addendas.
        /// </summary>
        public static XmlDocument StripDocumentAddendaNamespace(string oldXml, bool esCfdi = false)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // No resolver is set, so loading does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            string xml = oldXml;
            // Turns a declaration like xmlns:cfdi="..." into a plain cfdi attribute and drops
            // every xsi: prefix, for example xsi:schemaLocation becoming schemaLocation.
            xml = xml.Replace("xmlns:", "").Replace("xsi:", "");
            if (esCfdi)
            {
                // Only for CFDI input are the cfdi, tfd and sa element prefixes removed, so
                // cfdi:Emisor tags become Emisor tags.
                xml = xml.Replace("<cfdi:", "<").Replace("<tfd:", "<").Replace("<sa:", "<")
                    .Replace("</cfdi:", "</").Replace("</tfd:", "</").Replace("</sa:", "</");
            }
            // Addenda and complement prefixes are stripped on every call, from both opening and
            // closing tags. Only text starting with < or </ is matched, so prefixed attributes
            // other than xsi keep their prefix.
            xml = xml.Replace("<ap:", "<").Replace("</ap:", "</");
            xml = xml.Replace("<modelo:", "<").Replace("</modelo:", "</");
            xml = xml.Replace("<oxxo:", "<").Replace("</oxxo:", "</");
            xml = xml.Replace("<mte:", "<").Replace("</mte:", "</");
            xml = xml.Replace("<donat:", "<").Replace("</donat:", "</");
            xml = xml.Replace("<tem:", "<").Replace("</tem:", "</");
            xml = xml.Replace("<implocal:", "<").Replace("</implocal:", "</");
            xml = xml.Replace("<detallista:", "<").Replace("</detallista:", "</");
            xml = xml.Replace("<pm:", "<").Replace("</pm:", "</");
            xmlDoc.LoadXml(xml);
            return xmlDoc;
        }

        /// <summary>
        /// Convierte una cadena en un documento XML leyéndola como UTF-8.
        /// </summary>
        public static XmlDocument StringToXMLParse(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Encoding to UTF-8 bytes first means the parser reads the stream as UTF-8 text.
            byte[] bytes = Encoding.UTF8.GetBytes(strXml);
            MemoryStream stream = new MemoryStream(bytes);
            stream.Flush();
            stream.Position = 0L;
            xmlDoc.Load(stream);
            stream.Close();
            stream = null;
            return xmlDoc;
        }

        public static byte[] StringToByte(string cadena)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(cadena);
        }

        public static string ByteToString(byte[] bytes)
        {
            Encoding encoding = Encoding.UTF8;
            return encoding.GetString(bytes);
        }

        public static byte[] FileToByte(string filename)
        {
            // Reads the whole file into one buffer sized from the stream length.
            FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, Convert.ToInt32(stream.Length));
            stream.Close();
            return buffer;
        }

        /// <summary>
        /// Sustituye las vocales acentuadas por su vocal sin acento.
        /// </summary>
        public static string NormalizarCadena(string inputString)
        {
            // Uppercase accented letters also map to lowercase, so Ángel becomes angel. The letter
            // ñ and any form not listed in these sets stay unchanged.
            Regex regexA = new Regex("[áàäâÁÀ]", RegexOptions.Compiled);
            Regex regexE = new Regex("[éèëêÉÈ]", RegexOptions.Compiled);
            Regex regexI = new Regex("[íìïîÍÌ]", RegexOptions.Compiled);
            Regex regexO = new Regex("[óòöôÓÒ]", RegexOptions.Compiled);
            Regex regexU = new Regex("[úùüûÚÙ]", RegexOptions.Compiled);
            inputString = regexA.Replace(inputString, "a");
            inputString = regexE.Replace(inputString, "e");
            inputString = regexI.Replace(inputString, "i");
            inputString = regexO.Replace(inputString, "o");
            inputString = regexU.Replace(inputString, "u");
            return inputString;
        }

        /// <summary>
        /// Reemplaza las entidades XML por sus caracteres.
        /// </summary>
        public static string ACI(string campo)
        {
            // The &amp; entity is replaced first. For example, A &amp; B &lt; C becomes A & B < C.
            return campo.Replace("&amp;", "&").Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&apos;", "'");
        }
    }
}
