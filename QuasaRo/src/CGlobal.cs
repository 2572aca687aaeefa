using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace QuasaRo
{
    /// <summary>
    /// Formats of the dates the facade receives as text.
    /// </summary>
    public enum FormatoFecha
    {
        /// <summary>yyyy-MM-dd (xs:date)</summary>
        YyyyMMdd,
        /// <summary>yyyy-MM-ddTHH:mm:ss (the CFDI's xs:dateTime)</summary>
        YyyyMMddThHmmss
    }

    /// <summary>
    /// Turns the text the facade receives into the values the CFDI carries: the SAT's attributes take no empty
    /// values and no runs of blanks, amounts keep the decimals asked for.
    /// </summary>
    public static class CGlobal
    {
        /// <summary>True when the value holds something other than blanks.</summary>
        public static bool ComprobarCampo(string valor)
        {
            return !string.IsNullOrWhiteSpace(valor);
        }

        /// <summary>The value trimmed with its blanks collapsed, or null when it is empty (the attribute is left out).</summary>
        public static string GetSafeString(string valor)
        {
            return ComprobarCampo(valor) ? Regex.Replace(valor.Trim(), @"\s+", " ") : null;
        }

        /// <summary>The amount rounded to that many decimals and written with them; empty or unreadable text is zero.</summary>
        public static decimal GetSafeDecimal(string valor, int decimales)
        {
            decimal numero;
            if (!ComprobarCampo(valor) || !decimal.TryParse(valor.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out numero))
            {
                numero = 0;
            }
            return decimal.Parse(Math.Round(numero, decimales, MidpointRounding.AwayFromZero).ToString("F" + decimales, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>The date in that format; other text is read in the current culture, and unreadable text is DateTime.MinValue.</summary>
        public static DateTime GetSafeDateTime(string valor, FormatoFecha formato)
        {
            DateTime fecha;
            string patron = formato == FormatoFecha.YyyyMMdd ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss";
            if (ComprobarCampo(valor) &&
                (DateTime.TryParseExact(valor.Trim(), patron, CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha) ||
                 DateTime.TryParse(valor.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out fecha)))
            {
                return formato == FormatoFecha.YyyyMMdd ? fecha.Date : fecha;
            }
            return DateTime.MinValue;
        }

        /// <summary>A postal code of digits is padded to the five the SAT expects (e.g. 6600 gives 06600).</summary>
        public static string GetSafeCodigoPostal(string valor)
        {
            var codigo = GetSafeString(valor);
            return codigo != null && Regex.IsMatch(codigo, "^[0-9]{1,4}$") ? codigo.PadLeft(5, '0') : codigo;
        }

        /// <summary>True when the text holds two blanks in a row (the SAT wants them collapsed).</summary>
        public static bool TieneEspaciosDobles(string texto)
        {
            return texto != null && texto.Contains("  ");
        }
    }

    /// <summary>
    /// The serialization the XML classes share: UTF-8 text with the SAT's prefixes.
    /// </summary>
    internal static class SerializadorXml
    {
        private static readonly Dictionary<Type, XmlSerializer> Serializadores = new Dictionary<Type, XmlSerializer>();

        private static XmlSerializer Serializador(Type tipo)
        {
            lock (Serializadores)
            {
                XmlSerializer serializador;
                if (!Serializadores.TryGetValue(tipo, out serializador))
                {
                    serializador = new XmlSerializer(tipo);
                    Serializadores.Add(tipo, serializador);
                }
                return serializador;
            }
        }

        /// <summary>prefijos: pairs of prefix and namespace.</summary>
        public static string Serializar(object objeto, bool identar, params string[] prefijos)
        {
            var ns = new XmlSerializerNamespaces();
            for (int i = 0; i < prefijos.Length; i += 2)
            {
                ns.Add(prefijos[i], prefijos[i + 1]);
            }
            using (var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = identar }))
                {
                    Serializador(objeto.GetType()).Serialize(writer, objeto, ns);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T Deserializar<T>(string xml)
        {
            using (var sr = new StringReader(xml))
            {
                return (T)Serializador(typeof(T)).Deserialize(XmlReader.Create(sr));
            }
        }
    }
}
