using System;
using System.Xml;
using VelleLio.CFD.Core;
using VelleLio.CFD.Utils;

namespace VelleLio.CFD.Documentos
{
    /// <summary>
    /// Implementación de la interface IDatosDocumento para la obtención de datos de documento fiscal
    /// </summary>
    public class DatosDocumentoXml : IDatosDocumento
    {
        protected internal XmlDocument _xdComprobante;
        protected int _iContadorFilas;
        protected bool _bTieneFirma;
           
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="strXml">XML de comprobante en formato de cadena.</param>
        public DatosDocumentoXml(string strXml)
	    {
            // Parse once here; every later read works on this document and never re-reads the
            // string.
            _xdComprobante = Tools.StringToXMLParse(strXml);
            // The row count is fixed at construction. Renglones returns this value, and
            // ObtenerValorCampo treats rows as 1-based up to this count.
            _iContadorFilas = _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Conceptos']/*[local-name()='Concepto']").Count;
            // Only the presence of the "sello" attribute is checked, not its content. An empty
            // sello still counts as signed.
            _bTieneFirma = (_xdComprobante.DocumentElement.Attributes["sello"] != null);
	    }

        #region Miembros de IDatosDocumento
        /// <summary>
        /// Indica si el documento contiene datos de la dirección de emisión del comprobante
        /// </summary>
        public bool TieneDireccionEmision
        {
            // True when Emisor has an ExpedidoEn child. Matching uses local names, so any
            // namespace prefix is accepted.
            get { return (_xdComprobante.DocumentElement.SelectSingleNode("*[local-name()='Emisor']/*[local-name()='ExpedidoEn']") != null); }
        }
        /// <summary>
        /// Devuelve el objeto VelleLio.CFD.Core.Comprobante que representa al comprobante fiscal original
        /// </summary>
        public Core.Comprobante ComprobanteFiscal
        {
            get { return null; }
        }

        /// <summary>
        /// Devuelve la fecha del documento
        /// </summary>
        public DateTime FechaDocumento
        {
            get
            {
                // DateTime.Parse uses the current thread culture. A missing "fecha" attribute
                // throws here.
                return (DateTime.Parse(_xdComprobante.DocumentElement.Attributes["fecha"].Value));
            }
        }

        public int IdTipoDocumento
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Indica la cantidad de renglones de concepto que tiene la factura.
        /// </summary>
        public int Renglones
        {
            get { return _iContadorFilas; }
        }

        /// <summary>
        /// Devuelve el Id de documento fiscal almacenado en la base de datos
        /// </summary>
        public long IdDocumento
        {
            get { throw new NotImplementedException(); }
        }
        /// <summary>
        /// Indica si el documento contiene la firma digital.
        /// </summary>
        public bool TieneFirma
        {
            get { return _bTieneFirma; }
        }
        #endregion

        /// <summary>
        /// Obtiene un campo dentro de un nodo de XML
        /// </summary>
        /// <param name="strName">Ruta del campo en formato xxx.yyy.zzz donde xxx es el nodo hijo de primer nivel, yyy es el nodo hijo de segundo nivel y zzz es el campo del nodo que se estará consultando.</param>
        /// <param name="oObj">Objeto donde buscar la propiedad definida por strName</param>
        /// <returns>Nodo de XML que contiene el campo. Devuelve null si no existe el campo</returns>
        private XmlNode GetPropValue(String strName, XmlNode oObj)
        {
            // Walks every dotted segment except the last, which names the attribute the caller
            // reads. For example, "Emisor.Domicilio.calle" selects Emisor and then Domicilio, and
            // returns the Domicilio node.
            int x = 0;
            while (x <= (strName.Split('.').Length - 2))
            {
                string xmlPath = "*[local-name()='" + strName.Split('.')[x] + "']";
                // Once a step finds nothing, the walk stops and returns null.
                if (oObj == null)
                    return null;

                oObj = oObj.SelectSingleNode(xmlPath);
                x++;
            }
            return oObj;
        }


        /// <summary>
        /// Otiene un campo específico del XML
        /// </summary>
        /// <param name="strCampo">Ruta del campo que se desea de recuperar del XML.</param>
        /// <param name="iRenglon">Número de renglón deseado. Si el valor es 0, indica que se buscará el campo en el comprobante</param>
        /// <returns></returns>
        public object ObtenerValorCampo(string strCampo, int iRenglon)
        {
            object oValor = null;
            String[] sValues = strCampo.Split(new char[] { '.' });
            String sLastValue = sValues[sValues.Length - 1];
            // Lowers only the first letter to get the attribute name. For example, "Emisor.Rfc"
            // reads the attribute "rfc".
            String sLastValueDowncase = sLastValue.Substring(0, 1).ToLower() + sLastValue.Substring(1);

            // The tax keys below read the comprobante's Impuestos node directly and ignore
            // iRenglon.
            if (strCampo.Equals("Impuesto.ImporteRetenidoIva"))  
            {
                //Obtiene el impuesto de IVA Retenido.
                XmlNodeList valores = _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Impuestos']/*[local-name()='Retenciones']/*[local-name()='Retencion']");
                // The last IVA retention wins. A non-IVA entry seen before any match sets the int
                // 0. With no Retencion nodes the result stays null. A match returns the
                // attribute's string value.
                foreach (var node in valores){
                    var impuestoretenido = (XmlNode)node;
                    // A Retencion without an "impuesto" attribute throws here.
                    if (impuestoretenido.Attributes["impuesto"].Value.Equals("IVA"))
                    {
                        oValor = impuestoretenido.Attributes["importe"].Value;
                    }
                    else if (oValor == null)
                    {
                        oValor = 0;
                    }
                }
                
            }
            else if (strCampo.Equals("Impuesto.ImporteRetenidoIsr"))  
            {
               //Obtiene el impuesto de ISR Retenido.  
               XmlNodeList valores = _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Impuestos']/*[local-name()='Retenciones']/*[local-name()='Retencion']");
               // Same rule as IVA: the last ISR entry wins, int 0 if no entry matches, and null
               // when there are no retentions.
               foreach (var node in valores)
               {
                   var impuestoretenido = (XmlNode)node;
                   if (impuestoretenido.Attributes["impuesto"].Value.Equals("ISR"))
                   {
                       oValor = impuestoretenido.Attributes["importe"].Value;
                   }
                   else if (oValor == null)
                   {
                       oValor = 0;
                   }
               }

            }
            else if (strCampo.Equals("Impuesto.ImporteTrasladoIva"))
            {  
                //Obtiene el impuesto de IVA Trasladado.
                XmlNodeList valores = _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado']");
                // The last IVA transfer's importe wins. Otherwise the result is int 0, or null
                // when there are no Traslado nodes.
                foreach (var node in valores){
                    var impuestotrasladado = (XmlNode)node;
                    if (impuestotrasladado.Attributes["impuesto"].Value.Equals("IVA"))
                    {
                        oValor = impuestotrasladado.Attributes["importe"].Value;
                    }
                    else if (oValor == null)
                    {
                        oValor = 0;
                    }
                }
                
            }
            else if (strCampo.Equals("Impuesto.ImporteTrasladoIeps")) 
            {
                //Obtiene el impuesto de Ieps Trasladado.
                XmlNodeList valores = _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado']");
                // The last IEPS transfer's importe wins, under the same 0/null rule.
                foreach (var node in valores)
                {
                    var impuestotrasladado = (XmlNode)node;
                    if (impuestotrasladado.Attributes["impuesto"].Value.Equals("IEPS"))
                    {
                        oValor = impuestotrasladado.Attributes["importe"].Value;
                    }
                    else if (oValor == null)
                    {
                        oValor = 0;
                    }
                }
            }
            else if (strCampo.Equals("Impuesto.TasaTrasladoIva")) 
            {
                //Obtiene la tasa del impuesto de IVA Trasladado.
                XmlNodeList valores = _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado']");
                // Reads "tasa" instead of "importe" from the last IVA transfer.
                foreach (var node in valores)
                {
                    var impuestotrasladado = (XmlNode)node;
                    if (impuestotrasladado.Attributes["impuesto"].Value.Equals("IVA"))
                    {
                        oValor = impuestotrasladado.Attributes["tasa"].Value;
                    }
                    else if (oValor == null)
                    {
                        oValor = 0;
                    }
                }
            }
            else if (strCampo.Equals("Impuesto.TasaTrasladoIeps")) 
            {
                //Obtiene la tasa del impuesto de IEPS Trasladado.
                XmlNodeList valores = _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado']");
                // Reads "tasa" from the last IEPS transfer.
                foreach (var node in valores)
                {
                    var impuestotrasladado = (XmlNode)node;
                    if (impuestotrasladado.Attributes["impuesto"].Value.Equals("IEPS"))
                    {
                        oValor = impuestotrasladado.Attributes["tasa"].Value;
                    }
                    else if (oValor == null)
                    {
                        oValor = 0;
                    }
                }
            }
            else if (strCampo.Equals("Impuesto.TotalImpuestosRetenidos"))
            {
                // A missing attribute gives the string "0". The Impuestos node itself must exist.
                XmlAttribute atTotalImpuestosRetenidos = _xdComprobante.DocumentElement.SelectSingleNode("*[local-name()='Impuestos']").Attributes["totalImpuestosRetenidos"];
                oValor = (atTotalImpuestosRetenidos != null ? atTotalImpuestosRetenidos.Value : "0");
            }
            else if (strCampo.Equals("Impuesto.TotalImpuestosTrasladados"))
            {
                // A missing totalImpuestosTrasladados gives the string "0".
                XmlAttribute atTotalImpuestosTrasladados = _xdComprobante.DocumentElement.SelectSingleNode("*[local-name()='Impuestos']").Attributes["totalImpuestosTrasladados"];
                oValor = (atTotalImpuestosTrasladados != null ? atTotalImpuestosTrasladados.Value : "0");
            }
            else
            {
                // iRenglon is 1-based. 0 or below searches from the comprobante root. For example,
                // row 1 reads the first Concepto.
                if (iRenglon > 0)
                {
                    // The path is resolved relative to the selected Concepto, not the root.
                    XmlNode nodoCampo = GetPropValue(strCampo, _xdComprobante.DocumentElement.SelectNodes("*[local-name()='Conceptos']/*[local-name()='Concepto']")[iRenglon - 1]);
                    XmlAttribute at = (nodoCampo != null ? nodoCampo.Attributes[sLastValueDowncase] : null);
                    // A missing attribute gives an empty string, unlike the tax keys, which give
                    // 0.
                    oValor = (at != null ? at.Value : "");
                }
                else
                {
                    XmlNode nodoCampo = GetPropValue(strCampo, _xdComprobante.DocumentElement);
                    XmlAttribute at = (nodoCampo != null ? nodoCampo.Attributes[sLastValueDowncase] : null);
                    oValor = (at != null ? at.Value : "");
                }
            }
            return oValor;
        }
    }
}
