using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using QuasaRo.CFDv32;

namespace QuasaRo.Utilerias.CadenaOriginal
{
    /// <summary>
    /// The cadena original of a CFDI 3.2 and of its TimbreFiscalDigital 1.0, by the SAT's rules, through the
    /// stylesheets embedded in the assembly (QuasaRo.Resources.cadenaoriginal_3_2.xslt and _TFD_1_0.xslt).
    /// </summary>
    public class CadenaOriginal
    {
        private static XslCompiledTransform _comprobante;
        private static XslCompiledTransform _timbre;

        public string Cadena { get; private set; }

        public string MensajeError { get; private set; }

        public bool GenerarCadenaV3(Comprobante comprobante)
        {
            return Generar(comprobante.Serialize(null, false), ref _comprobante, "cadenaoriginal_3_2");
        }

        public bool GenerarCadenaTimbreFiscal(TimbreFiscalDigital timbre)
        {
            return Generar(timbre.Serialize(), ref _timbre, "cadenaoriginal_TFD_1_0");
        }

        private bool Generar(string xml, ref XslCompiledTransform transformacion, string hoja)
        {
            try
            {
                if (transformacion == null)
                {
                    var nueva = new XslCompiledTransform();
                    using (var recurso = Assembly.GetExecutingAssembly().GetManifestResourceStream("QuasaRo.Resources." + hoja + ".xslt"))
                    {
                        nueva.Load(XmlReader.Create(recurso));
                    }
                    transformacion = nueva;
                }
                var documento = new XmlDocument();
                documento.LoadXml(xml);
                using (var salida = new StringWriter())
                {
                    transformacion.Transform(documento, null, salida);
                    Cadena = salida.ToString();
                }
                return true;
            }
            catch (Exception ex)
            {
                MensajeError = "Error al generar la cadena original: " + ex.Message;
                return false;
            }
        }
    }
}
