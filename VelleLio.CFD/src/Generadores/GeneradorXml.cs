/*
 * Serializes the voucher held in the shared _datos object as CFD XML (namespace cfd/2) or CFDI XML
 * (namespace cfd/3) through an XmlWriter, then writes the UTF-8 text to a caller's stream. Generar
 * creates the writer over a memory buffer and calls EscribeComprobante. That method picks the
 * variant, sets the shared _prefix and _url, and writes the root attributes. It then calls the
 * writers for Emisor, Receptor, Conceptos, Impuestos, Complemento and, for CFD only, Addenda, in
 * that order. The child writers read _prefix and _url to choose prefixed or unprefixed element
 * names, so they depend on EscribeComprobante having set them first. Every attribute value passes
 * through EscribeAtributo, and Validar writes the text and can re-read it against an embedded XSD,
 * throwing one CFDException that lists every validation event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Reflection;

using VelleLio.CFD.Core;

namespace VelleLio.CFD.Generadores
{
	/// <summary>
	/// Builds the XML through protected steps that share instance state: the writer, the error
	/// buffer and the schema readers are fields, and each Generar or Validar call replaces the
	/// writer or the error buffer it uses.
	/// </summary>
	public class GeneradorXML : GeneradorBase
	{
		/// <summary>
		/// Shared by every Escribe* method and replaced on each Generar call; elements and
		/// attributes go to it strictly in document order.
		/// </summary>
		protected XmlWriter xwXml;
		/// <summary>
		/// Holds the text of validation events; Validar creates a fresh one before each schema
		/// check and ValidationHandler appends to it.
		/// </summary>
		protected StringBuilder strErroresValidacion;
		/// <summary>
		/// These readers wrap the embedded cfdv22 and cfdv32 schema resources. They are opened once
		/// in the constructor and added to the validating reader by Validar, according to
		/// TipoComprobanteEmitir.
		/// </summary>
		protected XmlTextReader xtrEsquema;
        protected XmlTextReader xtrEsquema_CFDI;

        private EnumTipoComprobanteEmitir tipoComprobanteEmitir;
        /// <summary>
        /// Only Validar reads this value, to choose the schema. The constructor sets CFD, and
        /// EscribeComprobante leaves it unchanged because it branches on the comprobante's own
        /// TipoComprobanteEmitir instead.
        /// </summary>
        protected EnumTipoComprobanteEmitir TipoComprobanteEmitir
        {
            get { return tipoComprobanteEmitir; }
            set { tipoComprobanteEmitir = value; }
        }

        // Este valor solo es utilizado para los comprobantes CFDI
        #region private datos
        private String _prefix;        
        /// <summary>
        /// _url is the namespace paired with _prefix for child elements. For CFDI these are the
        /// cfd/3 namespace and the prefix the writer reports for it. For CFD both are empty, so
        /// children are written unprefixed and sit in the root's default namespace.
        /// </summary>
        private String _url;        
        #endregion

		/// <summary>
		/// Opens both schema readers from manifest resources by name and sets validation to default
		/// to the CFD schema.
		/// </summary>
		public GeneradorXML()
			: base()
		{
			xtrEsquema = new XmlTextReader(
				Assembly.GetExecutingAssembly().GetManifestResourceStream("VelleLio.CFD.Schemes.cfdv22.xsd"));
            xtrEsquema_CFDI = new XmlTextReader(
                Assembly.GetExecutingAssembly().GetManifestResourceStream("VelleLio.CFD.Schemes.cfdv32.xsd"));

            this.tipoComprobanteEmitir = EnumTipoComprobanteEmitir.CFD;
		}

        /// <summary>
        /// Writes the whole Comprobante element for the comprobante's type. Within each branch the
        /// order is fixed: namespace declarations and schemaLocation, then every root attribute,
        /// then the child elements. An XmlWriter throws InvalidOperationException if an attribute
        /// is written after element content has started.
        /// </summary>
        protected void EscribeComprobante(DatosExternos oDe, bool escribirDatosAddenda = true)
        {
            // Amounts are read once and formatted with "0.00" below. A zero amount therefore
            // becomes a two-decimal string rather than a bare "0", and EscribeAtributo still
            // writes it.
            decimal decSubT = _datos.ComprobanteFiscal.SubTotal;
            decimal decTotal = _datos.ComprobanteFiscal.Total;

            decimal decDescuento = _datos.ComprobanteFiscal.Descuento;

			decimal decTipoCambio = _datos.ComprobanteFiscal.TipoCambio;

            // strSchemaLocation gathers the complement's namespace/schema pair and strLocations
            // the addenda's pair. Each starts with a space so both can be appended directly after
            // the base pair.
            String strSchemaLocation = String.Empty;
            String strLocations = String.Empty;
            
            switch (_datos.ComprobanteFiscal.TipoComprobanteEmitir)
            {
                // In CFD the root is written in the cfd/2 namespace without a prefix. _prefix and
                // _url are cleared so every child is written unprefixed under that default
                // namespace.
                case EnumTipoComprobanteEmitir.CFD:
                    _prefix = String.Empty;
                    _url = String.Empty;
                    
                    // Elemento Comprobante
                    xwXml.WriteStartElement("Comprobante", "http://www.sat.gob.mx/cfd/2");

                    // The explicit default xmlns attribute is written when TipoAddenda is missing,
                    // or when it is zero or negative and TipoComplemento is missing or exactly 0.
                    // A positive TipoAddenda skips it. Both keys go through Int32.Parse, so
                    // non-numeric text throws FormatException.
                    if (oDe["TipoAddenda"] != null)
                    {
                        if (Int32.Parse(oDe["TipoAddenda"].ToString()) > 0)
                        {
                            // Only addenda type 3 declares a namespace prefix here. Type 11
                            // contributes just a schemaLocation pair, and types 1, 2 or any other
                            // value add nothing.
                            switch (Int32.Parse(oDe["TipoAddenda"].ToString()))
                            {
                                case 1:
                                    // Telmex
                                    break;
                                case 2:
                                    // no existe la 2
                                    break;
                                case 3:
                                    // Wal-Mart Proveedor
                                    xwXml.WriteAttributeString("xmlns", "ap", null, "http://www.tiendasneto.com/ap");
                                    strLocations = " http://www.tiendasneto.com/ap addenda_prov.xsd";
                                    break;

                                // ADENDA TIPO MODELO
                                case 11:
                                    // Anheuser-Busch
                                    strLocations = " http://www.gmodelo.com.mx/CFD/Addenda/Receptor http://femodelo.gmodelo.com/Addenda/ADDENDAMODELO.xsd";
                                    break;
                            }
                        }
                        else
                        {
                            if (oDe["TipoComplemento"] != null)
                            {
                                if (Int32.Parse(oDe["TipoComplemento"].ToString()) == 0)
                                {
                                    xwXml.WriteAttributeString("xmlns", "http://www.sat.gob.mx/cfd/2");
                                }
                            }
                            else
                            {
                                xwXml.WriteAttributeString("xmlns", "http://www.sat.gob.mx/cfd/2");
                            }
                        }
                    }
                    else
                    {
                        xwXml.WriteAttributeString("xmlns", "http://www.sat.gob.mx/cfd/2");
                    }

                    // Complement types 1, 2 and 3 each declare their own prefix and set
                    // strSchemaLocation; any other positive value adds nothing.
                    if (oDe["TipoComplemento"] != null)
                    {
                        if (Int32.Parse(oDe["TipoComplemento"].ToString()) > 0)
                        {
                            switch (Int32.Parse(oDe["TipoComplemento"].ToString()))
                            {
                                case 1:
                                    // Donaciones
                                    xwXml.WriteAttributeString("xmlns", "donat", null, "http://www.sat.gob.mx/donat");
                                    strSchemaLocation = " http://www.sat.gob.mx/donat http://www.sat.gob.mx/sitio_internet/cfd/donat/donat11.xsd";
                                    break;
                                case 2:
                                    // Impuestos Locales
                                    xwXml.WriteAttributeString("xmlns", "implocal", null, "http://www.sat.gob.mx/implocal");
                                    strSchemaLocation = " http://www.sat.gob.mx/implocal http://www.sat.gob.mx/sitio_internet/cfd/implocal/implocal.xsd";
                                    break;
                                case 3:
                                    // Retail
                                    xwXml.WriteAttributeString("xmlns", "detallista", null, "http://www.sat.gob.mx/detallista");
                                    strSchemaLocation = " http://www.sat.gob.mx/detallista http://www.sat.gob.mx/sitio_internet/cfd/detallista/detallista.xsd";
                                    break;
                            }
                        }
                    }

                    // schemaLocation is the base cfd/2 pair, followed by the complement pair and
                    // then the addenda pair. For example, TipoComplemento 2 with TipoAddenda 3
                    // yields three namespace/location pairs in that order.
                    xwXml.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "http://www.sat.gob.mx/cfd/2 http://www.sat.gob.mx/sitio_internet/cfd/2/cfdv22.xsd" + strSchemaLocation + strLocations);

                    // Atributos de Comprobante
                    EscribeAtributo("version", _datos.ComprobanteFiscal.Version);
                    // In the CFD branch, root values come straight from the ComprobanteFiscal
                    // properties; any that is null, blank or exactly "0" is left off by
                    // EscribeAtributo.
                    EscribeAtributo("serie", _datos.ComprobanteFiscal.Serie);
                    EscribeAtributo("folio", _datos.ComprobanteFiscal.Folio);
                    // The "s" format gives the sortable yyyy-MM-ddTHH:mm:ss form with no time zone
                    // part.
                    EscribeAtributo("fecha", _datos.FechaDocumento.ToString("s"));

                    EscribeAtributo("tipoDeComprobante", _datos.ComprobanteFiscal.TipoDeComprobante);
                    EscribeAtributo("formaDePago", _datos.ComprobanteFiscal.FormaDePago);
                    EscribeAtributo("condicionesDePago", _datos.ComprobanteFiscal.CondicionesDePago);
                    EscribeAtributo("noCertificado", _datos.ComprobanteFiscal.NoCertificado);
                    
                    // Ajuste debido a que ciertos proveedores no permiten decimales en el subtotal y el total
                    EscribeAtributo("subTotal", decSubT.ToString("0.00"));
                    EscribeAtributo("total", decTotal.ToString("0.00"));

                    EscribeAtributo("certificado", _datos.ComprobanteFiscal.Certificado);
                    EscribeAtributo("sello", _datos.ComprobanteFiscal.Sello);
                    EscribeAtributo("noAprobacion", _datos.ComprobanteFiscal.NoAprobacion);
                    EscribeAtributo("anoAprobacion", _datos.ComprobanteFiscal.AnoAprobacion);

                    // NumCtaPago needs two checks to pass: the field lookup by path must be
                    // non-null, and the property's text must be non-empty.
                    if (_datos.ObtenerValorCampo("NumeroCuentaPago", 0) != null)
                    {
                        if (!String.IsNullOrEmpty(_datos.ComprobanteFiscal.NumeroCuentaPago.ToString()))
                        {
                            EscribeAtributo("NumCtaPago", _datos.ComprobanteFiscal.NumeroCuentaPago);
                        }
                    }
                   
                    // ajuste debido a que el Lugar de expedición no tiene la misma ubicación que el domicilio fiscal
                    String strLugarExpedicion = "";
                    // LugarExpedicion is "Localidad, Estado", taken from the ExpedidoEn address
                    // when the document has one and from the fiscal address otherwise. A null
                    // Localidad yields ", Estado".
                    if (_datos.TieneDireccionEmision)
                    {
                        strLugarExpedicion = ((_datos.ComprobanteFiscal.Emisor.ExpedidoEn.Localidad != null) ? _datos.ComprobanteFiscal.Emisor.ExpedidoEn.Localidad.ToString() : "") + ", " + _datos.ComprobanteFiscal.Emisor.ExpedidoEn.Estado;
                    }
                    else
                    {
                        // Ajuste para detectar campos anulables
                        // Obtener el valor del campo controlando si es o no anulable                        
                        strLugarExpedicion = ((_datos.ComprobanteFiscal.Emisor.DomicilioFiscal.Localidad != null) ? _datos.ComprobanteFiscal.Emisor.DomicilioFiscal.Localidad.ToString() : "") + ", " + _datos.ComprobanteFiscal.Emisor.DomicilioFiscal.Estado;
                    }
                    EscribeAtributo("LugarExpedicion", strLugarExpedicion);

                    // descuento is omitted when zero; any nonzero value is written with two
                    // decimals.
                    if (decDescuento != 0)
                        EscribeAtributo("descuento", decDescuento.ToString("0.00"));

                    if (_datos.ComprobanteFiscal.MotivoDescuento.ToString() != "")
                        EscribeAtributo("motivoDescuento", _datos.ComprobanteFiscal.MotivoDescuento);

                    if (_datos.ComprobanteFiscal.MetodoDePago.ToString() != "")
                        EscribeAtributo("metodoDePago", _datos.ComprobanteFiscal.MetodoDePago);

                    // Children are written only after all root attributes. This branch is the only
                    // one that ends with EscribeAddenda.
                    EscribeEmisor(oDe);
                    EscribeReceptor();
                    EscribeConceptos();
                    EscribeImpuestos(oDe);
                    EscribeComplemento(oDe);
                    EscribeAddenda(oDe);

                    // Closes Comprobante. Each child writer closes the elements it opened, so the
                    // writer is back at root level here.
                    xwXml.WriteEndElement();                  
                    break;

                // In CFDI the root carries the cfdi prefix in the cfd/3 namespace.
                case EnumTipoComprobanteEmitir.CFDI:
                    // Keeps the parsed addenda type for the schemaLocation choice further down,
                    // whether or not addenda namespaces get declared.
                    int intTipoAddenda = 0;
                    // LookupPrefix reads back the prefix now bound to _url, so every child element
                    // reuses the same prefix through _prefix.
                    _url = "http://www.sat.gob.mx/cfd/3";
                    xwXml.WriteStartElement("cfdi", "Comprobante", _url);
                    _prefix = xwXml.LookupPrefix(_url);

                    // When escribirDatosAddenda is true, addenda types 3, 8 and 10 declare their
                    // prefix and location pair, while 1, 2, 9 and other values add nothing. When
                    // it is false, only the number is kept and no addenda namespace is declared.
                    if (escribirDatosAddenda)
                    {
                        if (oDe["TipoAddenda"] != null)
                        {
                            if (Int32.Parse(oDe["TipoAddenda"].ToString()) > 0)
                            {
                                intTipoAddenda = Int32.Parse(oDe["TipoAddenda"].ToString());

                                switch (Int32.Parse(oDe["TipoAddenda"].ToString()))
                                {
                                    case 1:
                                        // Telmex
                                        break;
                                    case 2:
                                        // no existe la 2
                                        break;
                                    case 3:
                                        // Wal-Mart Proveedor
                                        xwXml.WriteAttributeString("xmlns", "ap", null, "http://www.tiendasneto.com/ap");
                                        strLocations = " http://www.tiendasneto.com/ap addenda_prov.xsd";
                                        break;

                                    case 8:
                                        // Anheuser-Busch
                                        xwXml.WriteAttributeString("xmlns", "modelo", null, "http://www.gmodelo.com.mx/CFD/Addenda/Receptor");
                                        strLocations = " http://www.gmodelo.com.mx/CFD/Addenda/Receptor https://femodelo.gmodelo.com/Addenda/ADDENDAMODELO.xsd";
                                        break;

                                    case 10:
                                        // OXXO
                                        xwXml.WriteAttributeString("xmlns", "oxxo", null, "http://www.buzonfiscal.com/schema/xsd/oxxo");
                                        strLocations = " http://www.buzonfiscal.com/schema/xsd/oxxo http://www.buzonfiscal.com/schema/xsd/oxxo.xsd";
                                        break;

                                    // Adenda Dakota
                                    case 9:
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (oDe["TipoAddenda"] != null)
                        {
                            if (Int32.Parse(oDe["TipoAddenda"].ToString()) > 0)
                            {
                                intTipoAddenda = Int32.Parse(oDe["TipoAddenda"].ToString());
                            }
                        }
                    }

                    // Same complement handling as the CFD branch: types 1 to 3 declare their
                    // prefix and set strSchemaLocation.
                    if (oDe["TipoComplemento"] != null)
                    {
                        if (Int32.Parse(oDe["TipoComplemento"].ToString()) > 0)
                        {
                            switch (Int32.Parse(oDe["TipoComplemento"].ToString()))
                            {
                                case 1:
                                    // Donaciones
                                    xwXml.WriteAttributeString("xmlns", "donat", null, "http://www.sat.gob.mx/donat");
                                    strSchemaLocation = " http://www.sat.gob.mx/donat http://www.sat.gob.mx/sitio_internet/cfd/donat/donat11.xsd";
                                    break;
                                case 2:
                                    // Impuestos Locales
                                    xwXml.WriteAttributeString("xmlns", "implocal", null, "http://www.sat.gob.mx/implocal");
                                    strSchemaLocation = " http://www.sat.gob.mx/implocal http://www.sat.gob.mx/sitio_internet/cfd/implocal/implocal.xsd";
                                    break;
                                case 3:
                                    // Retail
                                    xwXml.WriteAttributeString("xmlns", "detallista", null, "http://www.sat.gob.mx/detallista");
                                    strSchemaLocation = " http://www.sat.gob.mx/detallista http://www.sat.gob.mx/sitio_internet/cfd/detallista/detallista.xsd";
                                    break;
                            }
                        }
                    }
                    
                    // Addenda type 4 replaces the whole schemaLocation with a fixed value, so any
                    // complement or addenda pair gathered above is dropped. Every other type uses
                    // the cfd/3 pair plus those pairs.
                    if (intTipoAddenda == 4)
                    {
                        xwXml.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "http://aplicaciones.mapfre.com.mx/factura/mapfre mte.xsd // http://www.sat.gob.mx/cfd/3 http://www.sat.gob.mx/sitio_internet/cfd/3/cfdv32.xsd");
                    }
                    else
                    {
                        xwXml.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "http://www.sat.gob.mx/cfd/3 http://www.sat.gob.mx/sitio_internet/cfd/3/cfdv32.xsd" + strSchemaLocation + strLocations);
                    }

                    // Each original-folio attribute appears only when set: the folio if non-empty,
                    // the date if it has a value, and the amount if it is above zero.
                    if (_datos.ComprobanteFiscal.FolioFiscalOriginal != null && _datos.ComprobanteFiscal.FolioFiscalOriginal != "")
                    {
                        EscribeAtributo("FolioFiscalOrig", _datos.ComprobanteFiscal.FolioFiscalOriginal);
                    }

                    if (_datos.ComprobanteFiscal.FechaFolioFiscalOriginal.HasValue)
                    {
                        // This custom pattern matches the "s" form used for fecha; the T is not a
                        // format specifier and is copied literally.
                        EscribeAtributo("FechaFolioFiscalOrig", _datos.ComprobanteFiscal.FechaFolioFiscalOriginal.Value.ToString("yyyy-MM-ddTHH:mm:ss"));
                    }

                    if (_datos.ComprobanteFiscal.MontoFolioFiscalOriginal > 0)
                    {
                        EscribeAtributo("MontoFolioFiscalOrig", _datos.ComprobanteFiscal.MontoFolioFiscalOriginal.ToString("0.00"));
                    }

                    // Unlike the CFD branch, CFDI reads root values by field path through
                    // ObtenerValorCampo, so each attribute gets whatever that lookup resolves for
                    // the name.
                    EscribeAtributo("version", _datos.ObtenerValorCampo("Version", 0));
                    EscribeAtributo("serie", _datos.ObtenerValorCampo("Serie", 0));
                    EscribeAtributo("folio", _datos.ObtenerValorCampo("Folio", 0));
                    EscribeAtributo("fecha", _datos.FechaDocumento.ToString("s"));

                    EscribeAtributo("tipoDeComprobante", _datos.ObtenerValorCampo("TipoDeComprobante", 0));
                    EscribeAtributo("formaDePago", _datos.ObtenerValorCampo("FormaDePago", 0));
                    EscribeAtributo("condicionesDePago", _datos.ObtenerValorCampo("CondicionesDePago", 0));
                    EscribeAtributo("noCertificado", _datos.ObtenerValorCampo("NoCertificado", 0));

                    // Ajuste debido a que ciertos proveedores no permiten decimales en el subtotal y el total
                    EscribeAtributo("subTotal", decSubT.ToString("0.00"));
                    EscribeAtributo("total", decTotal.ToString("0.00"));

                    EscribeAtributo("certificado", _datos.ObtenerValorCampo("Certificado", 0));                    
                    EscribeAtributo("sello", _datos.ObtenerValorCampo("Sello", 0));

                    // The attribute appears only if the looked-up value is non-null and its text
                    // is non-empty. The same path is looked up again for each check.
                    if (_datos.ObtenerValorCampo("NumeroCuentaPago", 0) != null)
                    {
                        if (!String.IsNullOrEmpty(_datos.ObtenerValorCampo("NumeroCuentaPago", 0).ToString()))
                        {
                            EscribeAtributo("NumCtaPago", _datos.ObtenerValorCampo("NumeroCuentaPago", 0));
                        }
                    }
                    
                    // strLugarExpedicion is declared in the CFD section. Switch sections share one
                    // scope in C#, so it is assigned afresh here.
                    strLugarExpedicion = "";
                    if (_datos.TieneDireccionEmision)
                    {
                        strLugarExpedicion = _datos.ObtenerValorCampo("Emisor.ExpedidoEn.Localidad", 0).ToString() + ", " + _datos.ObtenerValorCampo("Emisor.ExpedidoEn.Estado", 0);
                    }
                    else
                    {
                        // Ajuste para detectar campos anulables
                        // Obtener el valor del campo controlando si es o no anulable
                        String strLocalidad = "";
                        String strEstado = "";
                        // On the fiscal-address path each part is null-checked and a missing part
                        // becomes empty. With both parts missing the text is ", ", which
                        // EscribeAtributo trims to "," and still writes.
                        if (_datos.ObtenerValorCampo("Emisor.DomicilioFiscal.Localidad", 0) != null)
                        {
                            strLocalidad = _datos.ObtenerValorCampo("Emisor.DomicilioFiscal.Localidad", 0).ToString();
                        }
                        if (_datos.ObtenerValorCampo("Emisor.DomicilioFiscal.Estado", 0) != null)
                        {
                            strEstado = _datos.ObtenerValorCampo("Emisor.DomicilioFiscal.Estado", 0).ToString();
                        }

                        strLugarExpedicion = strLocalidad + ", " + strEstado;
                    }
                    EscribeAtributo("LugarExpedicion", strLugarExpedicion);

                    if (decDescuento != 0)
                        EscribeAtributo("descuento", decDescuento.ToString("0.00"));

                    if (_datos.ObtenerValorCampo("MotivoDescuento", 0).ToString() != "")
                        EscribeAtributo("motivoDescuento", _datos.ObtenerValorCampo("MotivoDescuento", 0));

                    if (_datos.ObtenerValorCampo("MetodoDePago", 0).ToString() != "")
                        EscribeAtributo("metodoDePago", _datos.ObtenerValorCampo("MetodoDePago", 0));

                    // TipoCambio is written only when nonzero, with two decimals. Moneda is
                    // written only when its text is non-empty.
                    if ( decTipoCambio != 0 )
                         EscribeAtributo("TipoCambio", decTipoCambio.ToString("0.00"));

                    // Agregada moneda para complemento de leyendas fiscales
                    if (_datos.ObtenerValorCampo("Moneda", 0).ToString() != "")
                        EscribeAtributo("Moneda", _datos.ObtenerValorCampo("Moneda", 0));

                    // CFDI ends with Complemento; no Addenda element is written in this branch.
                    EscribeEmisor(oDe);
                    EscribeReceptor();
                    EscribeConceptos();
                    EscribeImpuestos(oDe);
                    EscribeComplemento(oDe);                    

                    xwXml.WriteEndElement();                
                    break;
            }
        }
		
		/// <summary>
		/// Writes a RegimenFiscal element with a Regimen attribute inside the element currently
		/// open, which in this file is always Emisor. An empty regime stops generation with a
		/// CFDException.
		/// </summary>
		protected void EscribeRegimenFiscal(DatosExternos oDe)
		{
			String strRegimenFiscal = _datos.ObtenerValorCampo("RegimenFiscal", 0).ToString();

			if(!String.IsNullOrEmpty(strRegimenFiscal))
			{
                // Every child writer uses this test. A non-empty _prefix means CFDI, so the
                // element is written with _prefix and _url; otherwise it is written unprefixed in
                // the CFD default namespace.
                if (_prefix != "")
                {
				    xwXml.WriteStartElement(_prefix, "RegimenFiscal", _url);
                }
                else
                {
                    xwXml.WriteStartElement("RegimenFiscal");
                }

                EscribeAtributo("Regimen", strRegimenFiscal);

                //Este elemento solo debe aparecer en el emisor y no en el receptor.

				xwXml.WriteEndElement();
			}
			else
			{
                throw new CFDException("Se requiere el Régimen Fiscal del Comprobante.");
			}
		}

        /// <summary>
        /// Writes Emisor with rfc and nombre, then DomicilioFiscal. ExpedidoEn follows only when
        /// the document has an issue address, and RegimenFiscal comes last, just before Emisor is
        /// closed.
        /// </summary>
        protected void EscribeEmisor(DatosExternos oDe)
        {
            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "Emisor", _url);
            }
            else
            {
                xwXml.WriteStartElement("Emisor");
            }

            EscribeAtributo("rfc", _datos.ComprobanteFiscal.Emisor.Rfc);
            EscribeAtributo("nombre", _datos.ComprobanteFiscal.Emisor.Nombre);

            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "DomicilioFiscal", _url);
            }
            else
            {
                xwXml.WriteStartElement("DomicilioFiscal");
            }

            // The path prefix chooses which address fields EscribeUbicacion reads, and the
            // attributes land on the DomicilioFiscal element just opened.
            EscribeUbicacion("Emisor.DomicilioFiscal");
            xwXml.WriteEndElement();

            if (_datos.TieneDireccionEmision)
            {
                if (_prefix != "")
                {
                    xwXml.WriteStartElement(_prefix, "ExpedidoEn", _url);
                }
                else
                {
                    xwXml.WriteStartElement("ExpedidoEn");
                }

                EscribeUbicacion("Emisor.ExpedidoEn");
                xwXml.WriteEndElement();
            }
            EscribeRegimenFiscal(oDe);
            xwXml.WriteEndElement();
        }

		/// <summary>
		/// Receptor mirrors Emisor but has a single Domicilio child and no regime. The two
		/// WriteEndElement calls close Domicilio and then Receptor.
		/// </summary>
		protected void EscribeReceptor()
		{
            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "Receptor", _url);
            }
            else
            {
                xwXml.WriteStartElement("Receptor");
            }

			EscribeAtributo("rfc", _datos.ComprobanteFiscal.Receptor.Rfc);
			EscribeAtributo("nombre", _datos.ComprobanteFiscal.Receptor.Nombre);

            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "Domicilio", _url);
            }
            else
            {
                xwXml.WriteStartElement("Domicilio");
            }

			EscribeUbicacion("Receptor.Domicilio");
			xwXml.WriteEndElement();
			xwXml.WriteEndElement();
		}

		/// <summary>
		/// Writes the address attributes of the open element, building each field path by appending
		/// a name to strSource, e.g. "Receptor.Domicilio" + ".Calle". Each value passes through
		/// EscribeAtributo, so a field that is null, blank or exactly "0" (such as noInterior "0")
		/// is left off.
		/// </summary>
		protected void EscribeUbicacion(string strSource)
		{
			EscribeAtributo("calle", _datos.ObtenerValorCampo(strSource + ".Calle", 0));
			EscribeAtributo("noExterior", _datos.ObtenerValorCampo(strSource + ".NoExterior", 0));				
			EscribeAtributo("noInterior", _datos.ObtenerValorCampo(strSource + ".NoInterior", 0));
			EscribeAtributo("colonia", _datos.ObtenerValorCampo(strSource + ".Colonia", 0));
			EscribeAtributo("localidad", _datos.ObtenerValorCampo(strSource + ".Localidad", 0));
			EscribeAtributo("referencia", _datos.ObtenerValorCampo(strSource + ".Referencia", 0));
			EscribeAtributo("municipio", _datos.ObtenerValorCampo(strSource + ".Municipio", 0));
			EscribeAtributo("estado", _datos.ObtenerValorCampo(strSource + ".Estado", 0));
            EscribeAtributo("pais", _datos.ObtenerValorCampo(strSource + ".Pais", 0));
			EscribeAtributo("codigoPostal", _datos.ObtenerValorCampo(strSource + ".CodigoPostal", 0));		
		}

		/// <summary>
		/// Writes one Concepto per line in index order; with no lines, an empty Conceptos element
		/// is still written.
		/// </summary>
		protected void EscribeConceptos()
		{
            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "Conceptos", _url);
            }
            else
            {
                xwXml.WriteStartElement("Conceptos");
            }

			for(int i = 0; i < _datos.ComprobanteFiscal.Conceptos.Count; i++)
			{
				EscribeConcepto(i);
			}
			xwXml.WriteEndElement();			
		}

		/// <summary>
		/// Writes line iRenglon: cantidad, optional unidad and noIdentificacion, descripcion,
		/// valorUnitario and importe. The customs and property-account children come last because
		/// the element's attributes must be complete before any child starts.
		/// </summary>
		protected void EscribeConcepto(int iRenglon)
		{
            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "Concepto", _url);
            }
            else
            {
                xwXml.WriteStartElement("Concepto");
            }

            decimal valorUnitario = _datos.ComprobanteFiscal.Conceptos[iRenglon].ValorUnitario;
            decimal importe = _datos.ComprobanteFiscal.Conceptos[iRenglon].Importe;

            // cantidad is passed unformatted, so a quantity whose text is exactly "0" is left off.
            EscribeAtributo("cantidad", _datos.ComprobanteFiscal.Conceptos[iRenglon].Cantidad);

			// Unidad and NoIdentificacion are written only when their text is non-empty.
			if(_datos.ComprobanteFiscal.Conceptos[iRenglon].Unidad.ToString() != "")
				EscribeAtributo("unidad", _datos.ComprobanteFiscal.Conceptos[iRenglon].Unidad);

			if(_datos.ComprobanteFiscal.Conceptos[iRenglon].NoIdentificacion.ToString() != "")
				EscribeAtributo("noIdentificacion", _datos.ComprobanteFiscal.Conceptos[iRenglon].NoIdentificacion);

			EscribeAtributo("descripcion", _datos.ComprobanteFiscal.Conceptos[iRenglon].Descripcion);
			// valorUnitario is passed raw, so its text keeps the decimal's own scale instead of
			// two places. It is the one attribute EscribeAtributo writes even when the text is
			// "0".
			EscribeAtributo("valorUnitario", _datos.ComprobanteFiscal.Conceptos[iRenglon].ValorUnitario);
            // importe always carries two decimals.
            EscribeAtributo("importe", importe.ToString("0.00"));            

            EscribeInfoAduanera(iRenglon);
            EscribeCuentaPredial(iRenglon);

			xwXml.WriteEndElement();
		}

        /// <summary>
        /// Writes an extra Concepto for a document-level discount, with cantidad 1 and both
        /// valorUnitario and importe set to the negated discount; a discount of 50 gives -50 for
        /// both. A null value converts to 0, and nothing is written when the discount is zero or
        /// negative.
        /// </summary>
        protected void EscribeDescuento()
        {
            decimal decDescPart = Convert.ToDecimal(_datos.ObtenerValorCampo("Descuento", 0));

            if (decDescPart > 0)
            {
                if (_prefix != "")
                {
                    xwXml.WriteStartElement(_prefix, "Concepto", _url);
                }
                else
                {
                    xwXml.WriteStartElement("Concepto");
                }

                EscribeAtributo("cantidad", 1);
                EscribeAtributo("descripcion", "DESCUENTO EN MERCANCIA");
                EscribeAtributo("valorUnitario", -decDescPart);
                EscribeAtributo("importe", -decDescPart);

                xwXml.WriteEndElement();
            }            
        }

        /// <summary>
        /// Adds InformacionAduanera under the open Concepto only when the line has customs data,
        /// with its date written as yyyy-MM-dd.
        /// </summary>
        protected void EscribeInfoAduanera(int iRenglon)
        {
            InformacionAduanera iaTemp = _datos.ComprobanteFiscal.Conceptos[iRenglon].InformacionAduanera;
            if (iaTemp != null)
            {
                if (_prefix != "")
                {
                    xwXml.WriteStartElement(_prefix, "InformacionAduanera", _url);
                }
                else
                {
                    xwXml.WriteStartElement("InformacionAduanera");
                }

                EscribeAtributo("numero", iaTemp.Numero);
                EscribeAtributo("fecha", iaTemp.Fecha.ToString("yyyy-MM-dd"));
                EscribeAtributo("aduana", iaTemp.Aduana);

                xwXml.WriteEndElement();
            }
        }

        /// <summary>
        /// Adds a CuentaPredial child carrying its number only when the line has a property
        /// account.
        /// </summary>
        protected void EscribeCuentaPredial(int iRenglon)
        {
            CuentaPredial cpTemp = _datos.ComprobanteFiscal.Conceptos[iRenglon].CuentaPredial;
            if (cpTemp != null)
            {
                if (_prefix != "")
                {
                    xwXml.WriteStartElement(_prefix, "CuentaPredial", _url);
                }
                else
                {
                    xwXml.WriteStartElement("CuentaPredial");
                }

                EscribeAtributo("numero", cpTemp.Numero);

                xwXml.WriteEndElement();
            }
        }

		/// <summary>
		/// Builds Impuestos from _datos.ComprobanteFiscal.Impuesto. The totals become attributes,
		/// withholdings go in Retenciones, and transfers go in Traslados: IVA entries as stored and
		/// IEPS entries merged by rate.
		/// </summary>
		protected void EscribeImpuestos(DatosExternos oDe = null)
		{
			decimal decIvaRetenido = 0;
			decimal decIsrRetenido = 0;

			decimal decIvaTrasladado = 0;
			decimal decIepsTrasladado = 0;

			decimal decTasaIvaTrasladado = 0;
			decimal decTasaIepsTrasladado = 0;

			decimal decTasaIvaRetenido;

            decimal decTotalImpuestosTrasladados = 0;
            decimal decTotalImpuestosRetenidos = 0;
            decimal decRetenidoLocal = 0;

			decIvaRetenido = _datos.ComprobanteFiscal.Impuesto.ImporteRetenidoIva;
			decIsrRetenido = _datos.ComprobanteFiscal.Impuesto.ImporteRetenidoIsr;

			decIvaTrasladado = _datos.ComprobanteFiscal.Impuesto.ImporteTrasladoIva;
			decIepsTrasladado = _datos.ComprobanteFiscal.Impuesto.ImporteTrasladoIeps;

			decTasaIvaTrasladado = _datos.ComprobanteFiscal.Impuesto.TasaTrasladoIva;
			decTasaIepsTrasladado = _datos.ComprobanteFiscal.Impuesto.TasaTrasladoIeps;
			decTasaIvaRetenido = _datos.ComprobanteFiscal.Impuesto.TasaImpRetLoc;

            decTotalImpuestosRetenidos = _datos.ComprobanteFiscal.Impuesto.TotalImpuestosRetenidos;
            decTotalImpuestosTrasladados = _datos.ComprobanteFiscal.Impuesto.TotalImpuestosTrasladados;
            decRetenidoLocal = _datos.ComprobanteFiscal.Impuesto.ImporteRetenidoLocal;

            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "Impuestos", _url);
            }
            else
            {
                xwXml.WriteStartElement("Impuestos");
            }

            // totalImpuestosTrasladados is always written as a two-decimal string, even when zero.
            // totalImpuestosRetenidos is written only when nonzero.
            EscribeAtributo("totalImpuestosTrasladados", decTotalImpuestosTrasladados.ToString("0.00"));

            if (decTotalImpuestosRetenidos != 0)
                EscribeAtributo("totalImpuestosRetenidos", decTotalImpuestosRetenidos.ToString("0.00"));

            // Retenciones appears only if ISR or IVA withheld is nonzero. Inside it, ISR comes
            // before IVA, and each entry is written only when its own amount is nonzero.
            if (decIsrRetenido != 0 || decIvaRetenido != 0)
            {
                if (_prefix != "")
                {
                    xwXml.WriteStartElement(_prefix, "Retenciones", _url);
                }
                else
                {
                    xwXml.WriteStartElement("Retenciones");
                }

                if (decIsrRetenido != 0)
                {
                    if (_prefix != "")
                    {
                        xwXml.WriteStartElement(_prefix, "Retencion", _url);
                    }
                    else
                    {
                        xwXml.WriteStartElement("Retencion");
                    }

                    EscribeAtributo("impuesto", "ISR");
                    EscribeAtributo("importe", decIsrRetenido.ToString("0.00"));

                    xwXml.WriteEndElement();
                }            

                if (decIvaRetenido != 0)
                {
                    if (_prefix != "")
                    {
                        xwXml.WriteStartElement(_prefix, "Retencion", _url);
                    }
                    else
                    {
                        xwXml.WriteStartElement("Retencion");
                    }

                    EscribeAtributo("impuesto", "IVA");
                    EscribeAtributo("importe", decIvaRetenido.ToString("0.00"));

                    xwXml.WriteEndElement();
                }

                xwXml.WriteEndElement();
            }
            
            // Traslados is always written, even when there is nothing to transfer.
            if (_prefix != "")
            {
                xwXml.WriteStartElement(_prefix, "Traslados", _url);
            }
            else
            {
                xwXml.WriteStartElement("Traslados");
            }

            // The list is fetched twice. lstTraslado may be swapped for a placeholder below, while
            // lstTrasladoTemp stays null in that case so the IEPS part is skipped.
            IList<ImpuestoTraslado> lstTraslado = (IList<ImpuestoTraslado>)_datos.ObtenerValorCampo("Impuesto.Traslados", 0);
            IList<ImpuestoTraslado> lstTrasladoTemp = (IList<ImpuestoTraslado>)_datos.ObtenerValorCampo("Impuesto.Traslados", 0);

            ImpuestoTraslado itemp;
            // With no transfer list, a single IVA entry with rate 0 and amount 0 stands in, and it
            // is written as tasa "0.00" and importe "0.00".
            if (lstTraslado == null)
            {
                lstTraslado = new List<ImpuestoTraslado>();
                itemp = new ImpuestoTraslado();
                
                itemp.Importe = 0;
                itemp.Tasa = 0;
                itemp.Impuesto = TipoImpuestoTraslado.IVA;
                
                lstTraslado.Add(itemp);
            }
            
            // Each IVA entry becomes its own Traslado, with no merging of equal rates. A non-null
            // list with no IVA entries writes no IVA Traslado.
            lstTraslado = lstTraslado.Where(f => f.Impuesto == TipoImpuestoTraslado.IVA).ToList();

            foreach (ImpuestoTraslado iT in lstTraslado)
            {
                itemp = iT;
                
                if (_prefix != "")
                {
                    xwXml.WriteStartElement(_prefix, "Traslado", _url);
                }
                else
                {
                    xwXml.WriteStartElement("Traslado");
                }

                EscribeAtributo("impuesto", "IVA");
                EscribeAtributo("tasa", itemp.Tasa.ToString("0.00"));
                EscribeAtributo("importe", itemp.Importe.ToString("0.00"));

                xwXml.WriteEndElement();
            }

            if (lstTrasladoTemp != null)
            {
                decimal decImporteTemp = 0;

                // IEPS entries are sorted by rate and their distinct rates collected; each rate
                // then gets one Traslado with the summed amount. For example, entries (rate 8,
                // 10), (8, 5) and (25, 3) give rate 8.00 with amount 15.00 and rate 25.00 with
                // amount 3.00.
                lstTrasladoTemp = lstTrasladoTemp.Where(f => f.Impuesto == TipoImpuestoTraslado.IEPS).ToList().OrderBy(p=>p.Tasa).ToList();

                List<decimal> lstTotalImpuestos = new List<decimal>();
                foreach (ImpuestoTraslado item in lstTrasladoTemp)
                {
                    if (!lstTotalImpuestos.Contains(item.Tasa))
                    {
                        lstTotalImpuestos.Add(item.Tasa);
                    }
                }

                foreach (decimal d in lstTotalImpuestos)
                {
                    // This is the same list reference, not a copy; only the filter on d picks the
                    // entries for each rate.
                    IList<ImpuestoTraslado> lstTrasladoTemp2 = lstTrasladoTemp;

                    if (_prefix != "")
                    {
                        xwXml.WriteStartElement(_prefix, "Traslado", _url);
                    }
                    else
                    {
                        xwXml.WriteStartElement("Traslado");
                    }

                    decImporteTemp = lstTrasladoTemp2.Where(p => p.Tasa == d).Sum(p => p.Importe);

                    EscribeAtributo("impuesto", "IEPS");
                    EscribeAtributo("tasa", d.ToString("0.00"));
                    EscribeAtributo("importe", decImporteTemp.ToString("0.00"));

                    xwXml.WriteEndElement();
                }
                  
            }

            // These calls close Traslados and then Impuestos.
            xwXml.WriteEndElement();
            xwXml.WriteEndElement();
        }

		/// <summary>
		/// Inserts oDe["Complemento"] verbatim as the content of a Complemento element. WriteRaw
		/// neither escapes nor checks the text, so it must already be well-formed XML using
		/// prefixes declared on the root. Missing or blank text writes no element.
		/// </summary>
		protected void EscribeComplemento(DatosExternos oDe)
		{
            if (oDe["Complemento"] != null)
            {
                String strComplemento = oDe["Complemento"].ToString().Trim();

                if (!string.IsNullOrEmpty(strComplemento))
                {
                    if (_prefix != "")
                    {
                        xwXml.WriteStartElement(_prefix, "Complemento", _url);
                    }
                    else
                    {
                        xwXml.WriteStartElement("Complemento");
                    }
                    
                    xwXml.WriteRaw(strComplemento);
                    xwXml.WriteEndElement();
                }
            }
		}

		/// <summary>
		/// Wraps the trimmed raw text of oDe["Addenda"] in an Addenda element. Unlike the
		/// complement, a present but blank value still produces an Addenda element with no content.
		/// </summary>
		protected void EscribeAddenda(DatosExternos oDe)
		{
			if (oDe["Addenda"] != null)
			{
				String strAddenda = oDe["Addenda"].ToString().Trim();

                if (_prefix != "")
                {
                    xwXml.WriteStartElement(_prefix, "Addenda", _url);
                }
                else
                {
                    xwXml.WriteStartElement("Addenda");
                }

				xwXml.WriteRaw(strAddenda);
				xwXml.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Single gate for attribute output. Null, blank or whitespace-only values are skipped and
		/// the rest are written trimmed. A trimmed text of exactly "0" is dropped for every
		/// attribute except valorUnitario, but "0.00" is kept because it is not "0".
		/// </summary>
		protected void EscribeAtributo(string strAtributo, object oValor)
		{
			if (oValor != null && !String.IsNullOrEmpty(oValor.ToString().Trim()))
			{
				string strValorTemp;
				strValorTemp = oValor.ToString().Trim();
				if(strValorTemp != "0")
				{
					xwXml.WriteAttributeString(strAtributo, strValorTemp);
				}
				else if(strAtributo == "valorUnitario")
				{
					xwXml.WriteAttributeString(strAtributo, strValorTemp);
				}
			}
		}

		#region implementacion GeneradorBase

        #region revisar si no se utiliza
        /// <summary>
        /// Short overload: forwards to the full one with no XML declaration, no preset document
        /// data and an empty stamped-XML argument. oDocumentoSalida stays null.
        /// </summary>
        public override void Generar(out Object oDocumentoSalida, Core.Comprobante oComprobante, Stream oSalida, DatosExternos oDe, string strXmlTimbrado = "", bool escribirDatosAddenda = true)
        {
            oDocumentoSalida = null;

            Generar(out oDocumentoSalida, oComprobante, oSalida, oDe, false, null, "", escribirDatosAddenda);
        }

        /// <summary>
        /// Resolves the document data, writes the Comprobante into a memory buffer, decodes the
        /// buffer as UTF-8 and hands the text to Validar with bValidar false. The text is therefore
        /// written to oSalida without a schema check, and oDocumentoSalida is always null.
        /// </summary>
        public override void Generar(out Object oDocumentoSalida, Core.Comprobante oComprobante, Stream oSalida, DatosExternos oDe, bool bEscribirInicioDocumento = true, Documentos.IDatosDocumento oDocData = null, string strXmlTimbrado = "", bool escribirDatosAddenda = true)
        {
            oDocumentoSalida = null;
            if (oDocData == null)
            {
                // Without oDocData, the data comes from the current Contexto for this comprobante.
                // Either way it replaces the shared _datos that every Escribe* method reads.
                _datos = Contexto.Current.ObtenerDocumento(new Documentos.DatosDocumento(oComprobante));
            }
            else
            {
                _datos = oDocData;
            }

            string strRetorno;

            MemoryStream msTemp = new MemoryStream();
            
            // A new writer per call means xwXml carries nothing over from an earlier document.
            xwXml = new XmlTextWriter(msTemp, Encoding.UTF8);

            // The XML declaration is written only on request; the short overload passes false.
            if (bEscribirInicioDocumento)
            {
                xwXml.WriteStartDocument();
            }

            EscribeComprobante(oDe, escribirDatosAddenda);
			
            // Flush pushes the writer's buffered output into msTemp, and without it ToArray could
            // miss the end of the document. TrimStart then drops leading whitespace from the
            // decoded text.
            xwXml.Flush();
            strRetorno = UTF8Encoding.UTF8.GetString(msTemp.ToArray()).TrimStart();

            Validar(strRetorno, oSalida, false);
        }
        #endregion

        /// <summary>
        /// Writes the text without schema validation.
        /// </summary>
        public override void Validar(string strDoc, Stream oSalida)
        {
            Validar(strDoc, oSalida, false);
        }

		/// <summary>
		/// Writes strDoc as UTF-8 bytes at oSalida's current position. When bValidar is true it
		/// rewinds to position 0 and reads the stream from the start against the schema chosen by
		/// TipoComprobanteEmitir. oSalida must then be readable and seekable, and any bytes before
		/// strDoc are read as well.
		/// </summary>
		public override void Validar(string strDoc, Stream oSalida, bool bValidar)
		{
			byte[] buffTemp;
			buffTemp = System.Text.UTF8Encoding.UTF8.GetBytes(strDoc);
			oSalida.Write(buffTemp, 0, buffTemp.Length);
			if (bValidar)
			{
				oSalida.Position = 0;
				strErroresValidacion = new StringBuilder();
				XmlValidatingReader xvrTemp = new XmlValidatingReader(
					new XmlTextReader(oSalida));
                
                // The default case adds no schema to the reader.
                switch (this.tipoComprobanteEmitir)
                {
                    case EnumTipoComprobanteEmitir.CFD:
                        xvrTemp.Schemas.Add(null, xtrEsquema);
                        break;
                    case EnumTipoComprobanteEmitir.CFDI:
                        xvrTemp.Schemas.Add(null, xtrEsquema_CFDI);
                        break;
                    default:
                        break;
                }

				xvrTemp.ValidationType = ValidationType.Schema;
				xvrTemp.ValidationEventHandler += new ValidationEventHandler(ValidationHandler);
				// Every node is read, so the events raised across the whole document are
				// collected. Errors found there are gathered and reported together in one
				// CFDException.
				while (xvrTemp.Read())
				{
				}
				// The handler appends for every event, warnings included, so a warning alone also
				// makes this text non-empty and raises the exception.
				if (!String.IsNullOrEmpty(strErroresValidacion.ToString()))
				{
                    throw new CFDException("El documento especificado no cumple con las reglas de SAT para Comprobantes Fiscales Digitales." + Environment.NewLine
						+ strErroresValidacion.ToString());
				}
			}
		}

		/// <summary>
		/// Appends one block per validation event with its severity, its message, and the line and
		/// column taken from the event's exception. The block header says error whatever the
		/// severity.
		/// </summary>
		private void ValidationHandler(object oSender, ValidationEventArgs oArgs)
		{
			strErroresValidacion.Append("Error de validación" + Environment.NewLine);
			strErroresValidacion.AppendFormat("      Severidad: {0}{1}", oArgs.Severity, Environment.NewLine);
			strErroresValidacion.AppendFormat("      Mensaje: {0}{1}", oArgs.Message, Environment.NewLine);
			strErroresValidacion.AppendFormat("      Linea CFD: {0}{1}", oArgs.Exception.LineNumber, Environment.NewLine);
			strErroresValidacion.AppendFormat("      Caracter: {0}{1}", oArgs.Exception.LinePosition, Environment.NewLine);
		}
		#endregion
	}
}
