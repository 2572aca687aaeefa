/*
 * Validates invoice XML against a fixed set of XSD schemas embedded as assembly resources: the
 * main invoice schema, the stamp schema and a list of complements. Validar loads and compiles the
 * set, then reads the whole document with a validating reader. ValidationCallBack decides which
 * events count, clearing the shared _mSuccess flag and appending to the error builder. The result
 * reflects the whole document only because the reader is driven to the end.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;
using System.IO;

namespace QuasaRo.Utilerias.Validador
{
    public class EsquemasV32
    {
        /// <summary>
        /// Reset at the start of each byte-array validation, so one run's messages do not mix with
        /// the next. The path overload appends to it without resetting.
        /// </summary>
        private StringBuilder _mensajeError = new StringBuilder();
        private bool _mSuccess;

        public string MensajeError
        {
            get { return _mensajeError.ToString(); }
        }

        /// <summary>
        /// Maps a tag to a resource name; for example, "nomina11" becomes
        /// QuasaRo.Resources.nomina11.xsd. When no such resource is embedded it returns null,
        /// XmlSchemaSet.Add then throws, and Validar returns false with that exception's message.
        /// </summary>
        private XmlSchema LoadSchema(string tag)
        {
            string resource = string.Format("QuasaRo.Resources.{0}.xsd", tag);
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            // Schema-read problems go through the same callback. They can append text but cannot
            // fail the run, because _mSuccess is set to true later, just before the document is
            // read.
            using (Stream file = thisExe.GetManifestResourceStream(resource))
                if (file != null)
                    return XmlSchema.Read(file, ValidationCallBack);

            return null;
        }

        public bool Validar(byte[] xmlFile)
        {
            try
            {
                _mensajeError = new StringBuilder();

                XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
                //Para evitar que un esquema incorrecto.
                xmlSchemaSet.XmlResolver = null;

                xmlSchemaSet.Add(LoadSchema("cfdv32"));
                xmlSchemaSet.Add(LoadSchema("TimbreFiscalDigital"));
                xmlSchemaSet.Add(LoadSchema("detallista"));
                xmlSchemaSet.Add(LoadSchema("Divisas"));
                xmlSchemaSet.Add(LoadSchema("donat11"));
                xmlSchemaSet.Add(LoadSchema("ecc"));
                xmlSchemaSet.Add(LoadSchema("iedu"));
                xmlSchemaSet.Add(LoadSchema("implocal"));
                xmlSchemaSet.Add(LoadSchema("leyendasFisc"));
                xmlSchemaSet.Add(LoadSchema("pfic"));
                xmlSchemaSet.Add(LoadSchema("TuristaPasajeroExtranjero"));
                xmlSchemaSet.Add(LoadSchema("ventavehiculos11"));
                xmlSchemaSet.Add(LoadSchema("nomina11"));
                xmlSchemaSet.Add(LoadSchema("notariospublicos"));
                xmlSchemaSet.Add(LoadSchema("terceros11"));
                // Compile resolves the references between the schemas; a conflict throws and is
                // reported through the catch.
                xmlSchemaSet.Compile();

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas.Add(xmlSchemaSet);
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

                using (XmlReader reader = XmlReader.Create(new MemoryStream(xmlFile), settings))
                {
                    // Set only after all schemas are loaded, so the flag reflects only events
                    // raised while reading the document.
                    _mSuccess = true;
                    // Validation events fire as each node is read, so the loop has nothing to do
                    // but advance to the end.
                    while (reader.Read())
                    { }
                }

                return _mSuccess;
            }
            catch (Exception ex)
            {
                // XML that is not well formed surfaces here as an exception rather than through
                // the callback.
                _mensajeError.AppendLine(ex.Message);
                return false;
            }
        }

        public bool Validar(string rutaXml)
        {
            if (File.Exists(rutaXml))
            {
                byte[] xmlFile = File.ReadAllBytes(rutaXml);
                return Validar(xmlFile);
            }
            else
            {
                _mensajeError.Append("El archivo no existe en la ruta especificada");
                return false;
            }
        }

        /// <summary>
        /// Only errors of the invoice (its namespace or one of its elements) or of the stamp count
        /// as failures; errors from complement schemas are ignored, so a bad complement still passes.
        /// </summary>
        void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            // The reader test catches invoice-namespace errors whose message text does not mention
            // the namespace. Each counted error adds one line prefixed with "Error: ".
            XmlReader lector = sender as XmlReader;
            if (args.Message.Contains("http://www.sat.gob.mx/cfd/3") || args.Message.Contains("TimbreFiscalDigital")
                || (lector != null && lector.NamespaceURI == "http://www.sat.gob.mx/cfd/3"))
            {
                _mSuccess = false;
                _mensajeError.AppendLine("Error: " + args.Message);
            }
        }
    }
}
