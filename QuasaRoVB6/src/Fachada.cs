/*
 * Lets COM clients build, seal, stamp and cancel invoices, save their QR code and add complements
 * through one object that forwards every call to a single GeneradorV32 created at construction.
 * Text arguments are converted here into decimals, integers, dates and complement enums before
 * forwarding, so conversion errors arise in this layer. Some properties read the generator live on
 * every access. Others are snapshots copied in only when a forwarded operation reports success.
 * Bool methods report failure with false and often MensajeError, which a later success does not
 * clear except in the payroll add method. Nothing here enforces call order.
 */
using System;
using System.Runtime.InteropServices;
using QuasaRo.ComplementoComprobante;
using QuasaRo.Fachadas;
using QuasaRo.Utilerias.CBB;
using DetallistaDocumentStatus = QuasaRo.ComplementoComprobante.detallistaDocumentStatus;
using DetallistaRequestForPaymentIdentificationEntityType = QuasaRo.ComplementoComprobante.detallistaRequestForPaymentIdentificationEntityType;
using DetallistaSpecialInstructionCode = QuasaRo.ComplementoComprobante.detallistaSpecialInstructionCode;
using DetallistaOrderIdentificationReferenceIdentificationType = QuasaRo.ComplementoComprobante.detallistaOrderIdentificationReferenceIdentificationType;
using DetallistaReferenceIdentificationType = QuasaRo.ComplementoComprobante.detallistaReferenceIdentificationType;
using DetallistaSellerAlternatePartyIdentificationType = QuasaRo.ComplementoComprobante.detallistaSellerAlternatePartyIdentificationType;
using DetallistaInvoiceCreatorAlternatePartyIdentificationType = QuasaRo.ComplementoComprobante.detallistaInvoiceCreatorAlternatePartyIdentificationType;
using DetallistaCurrencyCurrencyISOCode = QuasaRo.ComplementoComprobante.detallistaCurrencyCurrencyISOCode;
using DetallistaPaymentTermsNetPaymentNetPaymentTermsType = QuasaRo.ComplementoComprobante.detallistaPaymentTermsNetPaymentNetPaymentTermsType;
using DetallistaPaymentTermsDiscountPaymentDiscountType = QuasaRo.ComplementoComprobante.detallistaPaymentTermsDiscountPaymentDiscountType;
using DetallistaCurrencyCurrencyFunction = QuasaRo.ComplementoComprobante.detallistaCurrencyCurrencyFunction;
using DetallistaPaymentTermsPaymentTermsEvent = QuasaRo.ComplementoComprobante.detallistaPaymentTermsPaymentTermsEvent;
using DetallistaPaymentTermsPaymentTermsRelationTime = QuasaRo.ComplementoComprobante.detallistaPaymentTermsPaymentTermsRelationTime;
using DetallistaAllowanceChargeAllowanceChargeType = QuasaRo.ComplementoComprobante.detallistaAllowanceChargeAllowanceChargeType;
using DetallistaSelloLineItemQuantityType = QuasaRo.ComplementoComprobante.detallistaLineItemAditionalQuantityQuantityType;
using DetallistaLineItemAllowanceChargeAllowanceChargeType = QuasaRo.ComplementoComprobante.detallistaLineItemAllowanceChargeAllowanceChargeType;
using DetallistaLineItemAllowanceChargeSettlementType = QuasaRo.ComplementoComprobante.detallistaLineItemAllowanceChargeSettlementType;
using DetallistaLineItemAllowanceChargeSpecialServicesType = QuasaRo.ComplementoComprobante.detallistaLineItemAllowanceChargeSpecialServicesType;
using DetallistaLineItemAlternateTradeItemIdentificationType = QuasaRo.ComplementoComprobante.detallistaLineItemAlternateTradeItemIdentificationType;
using DetallistaLineItemCustomsAlternatePartyIdentificationType = QuasaRo.ComplementoComprobante.detallistaLineItemCustomsAlternatePartyIdentificationType;
using DetallistaLineItemLogisticUnitsSerialShippingContainerCodeType = QuasaRo.ComplementoComprobante.detallistaLineItemLogisticUnitsSerialShippingContainerCodeType;
using DetallistaLineItemPalletInformationTransportMethodOfPayment = QuasaRo.ComplementoComprobante.detallistaLineItemPalletInformationTransportMethodOfPayment;
using DetallistaLineItemTradeItemDescriptionInformationLanguage = QuasaRo.ComplementoComprobante.detallistaLineItemTradeItemDescriptionInformationLanguage;
using DetallistaLineItemTradeItemTaxInformationTaxCategory = QuasaRo.ComplementoComprobante.detallistaLineItemTradeItemTaxInformationTaxCategory;
using DetallistaLineItemTradeItemTaxInformationTaxTypeDescription = QuasaRo.ComplementoComprobante.detallistaLineItemTradeItemTaxInformationTaxTypeDescription;
using DetallistaLineItemAdditionalInformationReferenceIdentificationType = QuasaRo.ComplementoComprobante.detallistaLineItemAdditionalInformationReferenceIdentificationType;
using DetallistaTotalAllowanceChargeAllowanceOrChargeType = QuasaRo.ComplementoComprobante.detallistaTotalAllowanceChargeAllowanceOrChargeType;
using DetallistaTotalAllowanceChargeSpecialServicesType = QuasaRo.ComplementoComprobante.detallistaTotalAllowanceChargeSpecialServicesType;

namespace QuasaRoVB6
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients reach this object only through the members
    /// declared on IFachada; the ComVisible attributes on single members do not by themselves add
    /// anything a client can see. The ProgId is the name a client passes to CreateObject, and the
    /// Guid is the class identifier recorded at registration, so changing either breaks clients
    /// bound to the registered class.
    /// </summary>
    [ComVisible(true)]
    [ProgId("QuasaRoVB6.Fachada")]
    [Guid("32920371-205E-4F55-BC2D-F8AAE6ADFF9C")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Fachada : IFachada
    {
        /// <summary>
        /// The one generator behind every forwarded call and every live property. It is readonly
        /// and created once, so every call made on this Fachada acts on the same instance for its
        /// whole lifetime.
        /// </summary>
        private readonly GeneradorV32 _generador;

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public Fachada()
        {
            // COM activation needs a public parameterless constructor. Building the generator here
            // means it exists before any live property getter dereferences it.
            _generador = new GeneradorV32();
        }

        /// <summary>
        /// Xml de acuse de Cancelación
        /// </summary>
        [ComVisible(true)]
        public string AcuseCancelacion { get; private set; }

        /// <summary>
        /// Cadena original del comprobante
        /// </summary>
        [ComVisible(true)]
        public string CadenaCbb
        {
            // Read live from the generator on each access, unlike the auto-properties with private
            // setters, which change only when a facade method copies a value in after a success.
            // GuardarCbb uses this same value as the QR content.
            get { return _generador.CadenaCbb; }
        }

        /// <summary>
        /// Propiedad que muestra el contenido de la cadena original del comprobante
        /// </summary>
        /// 
        [ComVisible(true)]
        public string CadenaOriginalCfd { get; private set; }

        /// <summary>
        /// Cadena del SAT
        /// </summary>
        [ComVisible(true)]
        public string CadenaSat
        {
            // Live value from the generator. P09TimbrarDocumento copies it into TfdCadenaSat when
            // stamping succeeds, so the two can differ if the generator later holds a different
            // value.
            get { return _generador.CadenaSat; }
        }

        /// <summary>
        /// Mensaje de error
        /// </summary>
        /// 
        [ComVisible(true)]
        public string MensajeError { get; private set; }

        /// <summary>
        /// Nombre del archivo Xml
        /// </summary>
        [ComVisible(true)]
        public string NombreArchivoXml
        {
            // No facade method sets this. Its content depends entirely on what the forwarded calls
            // left in the generator.
            get { return _generador.NombreArchivoXml; }
        }

        /// <summary>
        /// Nombre del archivo Zip
        /// </summary>
        [ComVisible(true)]
        public string NombreArchivoZip
        {
            // Also read live at every access, so it reflects whatever the last forwarded call left
            // in the generator.
            get { return _generador.NombreArchivoZip; }
        }

        /// <summary>
        /// Número de decimales en el detalle de los conceptos. Default 6
        /// </summary>
        [ComVisible(true)]
        public int NumeroDecimalesEnDetalle
        {
            // Write-only to COM clients because there is no getter, so the value cannot be read
            // back through the facade. It is stored only in the generator.
            set { _generador.NumeroDecimalesEnDetalle = value; }
        }

        /// <summary>
        /// Número de decimales en el apartado de impuestos. Default 4
        /// </summary>
        [ComVisible(true)]
        public int NumeroDecimalesEnImpuestos
        {
            // Also write-only and held only by the generator. No range check is applied here, so
            // any int, including zero or a negative number, is passed straight through.
            set { _generador.NumeroDecimalesEnImpuestos = value; }
        }

        /// <summary>
        /// Número de decimales en el apartado Totales. Default 4
        /// </summary>
        [ComVisible(true)]
        public int NumeroDecimalesEnTotales
        {
            // Same write-only pass-through as the two setters above, with no check on the value.
            set { _generador.NumeroDecimalesEnTotales = value; }
        }

        /// <summary>
        /// Sello digital del emisor del comprobante
        /// </summary>
        [ComVisible(true)]
        public string SelloDigitalCfd
        {
            // Live read of the generator's seal. No facade method copies it, unlike TfdSelloCfd,
            // which is a snapshot taken when stamping succeeds.
            get { return _generador.SelloDigitalCfd; }
        }

        /// <summary>
        /// Cadena del SAT del documento timbrado
        /// </summary>
        [ComVisible(true)]
        public string TfdCadenaSat { get; private set; }

        /// <summary>
        /// Fecha del timbre del SAT
        /// </summary>
        [ComVisible(true)]
        public string TfdFechaTimbrado { get; private set; }

        /// <summary>
        /// Número de certificado de la persona que timbró la factura.
        /// </summary>
        [ComVisible(true)]
        public string TfdNoCertificadoEmisor { get; private set; }

        /// <summary>
        /// Número de certificado del SAT
        /// </summary>
        [ComVisible(true)]
        public string TfdNoCertificadoSat { get; private set; }

        /// <summary>
        /// sello digital del comprobante CFD
        /// </summary>
        [ComVisible(true)]
        public string TfdSelloCfd { get; private set; }

        /// <summary>
        /// Sello del SAT
        /// </summary>
        [ComVisible(true)]
        public string TfdSelloSat { get; private set; }

        /// <summary>
        /// UUID de la transacción
        /// </summary>
        [ComVisible(true)]
        public string TfdUuid { get; private set; }

        /// <summary>
        /// Almacena la respuesta del PAC en formato xml
        /// </summary>
        [ComVisible(true)]
        public byte[] XmlUnZipRespuestaPac { get { return _generador.XmlUnZipRespuestaPac; } }

        /// <summary>
        /// Stream del Xml timbrado
        /// </summary>
        [ComVisible(true)]
        public byte[] XmlZipRespuestaPac
        {
            // The zipped response, read live. XmlUnZipRespuestaPac just above reads the unzipped
            // form the same way, and GuardarXmlTimbrado writes that unzipped form, not this one,
            // to disk.
            get { return _generador.XmlZipRespuestaPac; }
        }

        /// <summary>
        /// Guarda el CBB en la ruta especificada
        /// </summary>
        /// <param name="ruta">ruta física del archivo</param>
        /// <returns></returns>
        [ComVisible(true)]
        public bool GuardarCbb(string ruta)
        {
            // A new QR generator is made for each call. It shares nothing with _generador except
            // the text read from its CadenaCbb property, so the QR content is whatever that
            // property holds at this moment.
            GeneradorCbb generador = new GeneradorCbb();
            // The format argument is fixed at FormatoCbb.Svg, whatever extension ruta carries.
            if (!generador.GuardarCbb(_generador.CadenaCbb, ruta, FormatoCbb.Svg))
            {
                // The message is copied from the local QR generator, not from _generador, because
                // the local generator is the object that failed.
                MensajeError = generador.MensajeError;
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Guarda el Xml timbrado en la ruta especificada
        /// </summary>
        /// <param name="ruta">ruta física del archivo</param>
        /// <returns>retorna true si se guardó exitosamente</returns>
        [ComVisible(true)]
        public bool GuardarXmlTimbrado(string ruta)
        {
            // Any exception from the write, such as a missing directory or denied access, becomes
            // a false return with its message, so the COM client sees no exception from this
            // method.
            try
            {
                // WriteAllBytes creates the file or replaces an existing one in full. The bytes
                // come from the generator's unzipped PAC response at the moment of the call.
                System.IO.File.WriteAllBytes(ruta, _generador.XmlUnZipRespuestaPac);
                return true;
            }
            catch (Exception ex)
            {
                // Only this catch path replaces MensajeError. A successful write leaves any
                // earlier message in place, so read it only after a false return.
                MensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Agrega los datos generales del comprobante <br/>
        /// <br/>
        /// Campos
        /// - Serie
        /// - Folio
        /// - Fecha
        /// - Forma de pago
        /// - Condiciones de pago
        /// - Subtotal
        /// - Descuento
        /// - Moneda
        /// </summary>
        [ComVisible(true)]
        public void P01DatosGenerales(string serie, string folio, string fecha, string formaDePago, string condicionesDePago, string subTotal, string descuento, string motivoDescuento,
            string tipoCambio, string moneda, string total, string tipoDeComprobante, string metodoDePago, string lugarExpedicion, string numCtaPago, string folioFiscalOrig, string serieFolioFiscalOrig,
            string fechaFolioFiscalOrig, string montoFolioFiscalOrig)
        {
            // All nineteen values are forwarded as text in the same order, with no parsing or
            // validation here. Any checking of amounts, dates or codes is left to the generator.
            _generador.P01DatosGenerales
                (
                    serie, folio, fecha, formaDePago, condicionesDePago, subTotal, descuento, motivoDescuento,
                    tipoCambio, moneda, total, tipoDeComprobante, metodoDePago, lugarExpedicion, numCtaPago,folioFiscalOrig,
                    serieFolioFiscalOrig,fechaFolioFiscalOrig,montoFolioFiscalOrig
                );
        }

        /// <summary>
        /// Agrega los datos del emisor del comprobante
        /// </summary>
        [ComVisible(true)]
        public void P02Emisor(string rfc, string nombre)
        {
            // Forwarded unchanged, and the facade keeps no copy of the emitter data.
            _generador.P02Emisor(rfc, nombre);
        }

        /// <summary>
        /// Agrega los datos del domicilio del parametro EmisorDomicilioFiscal del comprobante
        /// </summary>
        [ComVisible(true)]
        public void P02EmisorDomicilioFiscal(string calle,string noExterior,string noInterior,string colonia,string localidad,string referencia,string municipio,string estado,string pais,string codigoPostal)
        {
            // The ten address fields are forwarded as text in the same order. Empty or null fields
            // pass through as given.
            _generador.P02EmisorDomicilioFiscal(calle, noExterior, noInterior, colonia, localidad, referencia, municipio, estado, pais, codigoPostal);
        }

        /// <summary>
        /// Agrega los datos del domicilio del parametro EmisorExpedidoEn del comprobante.
        /// Si el domicilio expedido no se manda en el comprobante, se enviaría un nodo vacío.
        /// </summary>
        [ComVisible(true)]
        public void P02EmisorExpedidoEn(string calle, string noExterior, string noInterior, string colonia, string localidad, string referencia, string municipio, string estado, string pais, string codigoPostal)
        {
            // Same ten-field shape and order as the fiscal address above, sent to a separate
            // generator method.
            _generador.P02EmisorExpedidoEn(calle, noExterior, noInterior, colonia, localidad, referencia, municipio, estado, pais, codigoPostal);
        }

        /// <summary>
        /// Agrega a la propiedad RegimenFiscal del comprobante
        /// </summary>
        /// <param name="regimen"></param>
        [ComVisible(true)]
        public void P02EmisorRegimenFiscalAgregar(string regimen)
        {
            _generador.P02EmisorRegimenFiscalAgregar(regimen);
        }

        /// <summary>
        /// Agrega los datos del receptor del comprobante
        /// </summary>
        [ComVisible(true)]
        public void P03Receptor(string rfc, string nombre)
        {
            // Forwarded as given, with no RFC format check in the facade.
            _generador.P03Receptor(rfc, nombre);
        }

        /// <summary>
        /// Agrega los datos del domicilio del parametro ReceptorDomicilio del comprobante
        /// </summary>
        [ComVisible(true)]
        public void P03ReceptorDomicilio(string calle,string noExterior,string noInterior,string colonia,string localidad,string referencia,string municipio,string estado,string pais,string codigoPostal)
        {
            // Same ten-field order as the emitter addresses, forwarded unchanged.
            _generador.P03ReceptorDomicilio(calle, noExterior, noInterior, colonia, localidad, referencia, municipio, estado, pais, codigoPostal);
        }

        /// <summary>
        /// Agregar los datos del concepto del comprobante
        /// </summary>
        [ComVisible(true)]
        public void P04ConceptoAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion, string valorUnitario, string importe)
        {
            // Quantity, unit value and amount stay text. The facade does not recompute importe
            // from cantidad times valorUnitario, so keeping the three consistent is up to the
            // caller.
            _generador.P04ConceptoAgregar(cantidad, unidad, noIdentificacion, descripcion, valorUnitario, importe);
        }

        /// <summary>
        /// Agregar concepto. Complemento ieduc
        /// </summary>
        [ComVisible(true)]
        public void P04ConceptoComplementoIeduAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion, string valorUnitario,
            string importe, string nombreAlumno, string curp, string nivelEducativo, string autRvoe, string rfcPago)
        {
            // The six line-item fields of P04ConceptoAgregar come first and the five education
            // fields follow, all forwarded as text in the same order.
            _generador.P04ConceptoComplementoIeduAgregar(cantidad, unidad, noIdentificacion, descripcion, valorUnitario, importe, nombreAlumno, curp, nivelEducativo, autRvoe, rfcPago);
        }

        /// <summary>
        /// Datos del concepto.  Complemento Vehiculos
        /// </summary>
        [ComVisible(true)]
        public void P04ConceptoComplementoVehiculoAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion, string valorUnitario, string importe, string claveVehicular, string niv)
        {
            // The same six line-item fields plus the two vehicle fields, forwarded unchanged.
            _generador.P04ConceptoComplementoVehiculoAgregar(cantidad, unidad, noIdentificacion, descripcion, valorUnitario, importe, claveVehicular, niv);
        }

        /// <summary>
        /// Datos del concepto. Cuenta predial
        /// </summary>
        [ComVisible(true)]
        public void P04ConceptoCuentaPredialAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion, string valorUnitario, string importe, string numeroCuentaPredial)
        {
            // The same six line-item fields plus numeroCuentaPredial, forwarded unchanged.
            _generador.P04ConceptoCuentaPredialAgregar(cantidad, unidad, noIdentificacion, descripcion, valorUnitario, importe, numeroCuentaPredial);
        }

        /// <summary>
        /// Datos del concepto. Información aduanal
        /// </summary>
        [ComVisible(true)]
        public void P04ConceptoInformacionAduanalAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion, string valorUnitario, string importe, string aduanaNumero, string aduanaFecha, string aduanaNombre)
        {
            // aduanaFecha stays text here. The payroll dates, by contrast, are converted by this
            // facade with Convert.ToDateTime before forwarding.
            _generador.P04ConceptoInformacionAduanalAgregar(cantidad, unidad, noIdentificacion, descripcion, valorUnitario, importe,
                aduanaNumero, aduanaFecha, aduanaNombre);
        }

        /// <summary>
        /// Agrega los datos del Impuesto RetencionISR del comprobante
        /// </summary>
        [ComVisible(true)]
        public void P05ImpuestosRetencionIsr(string importe)
        {
            // No parsing or rounding happens here. NumeroDecimalesEnImpuestos is held by the
            // generator and is not applied by this method.
            _generador.P05ImpuestosRetencionIsr(importe);
        }

        /// <summary>
        /// Agrega los datos del impuesto RetencionIVA
        /// </summary>
        [ComVisible(true)]
        public void P05ImpuestosRetencionIva(string importe)
        {
            _generador.P05ImpuestosRetencionIva(importe);
        }

        /// <summary>
        /// Agrega los datos del impuesto TrasladoIEPS del comprobante
        /// </summary>
        [ComVisible(true)]
        public void P05ImpuestosTrasladoIeps(string tasa, string importe)
        {
            // Rate and amount both pass as text, and the facade does not check that importe
            // matches tasa applied to any base.
            _generador.P05ImpuestosTrasladoIeps(tasa, importe);
        }

        /// <summary>
        /// Agrega los datos del impuesto TrasladoIVA
        /// </summary>
        [ComVisible(true)]
        public void P05ImpuestosTrasladoIva(string tasa, string importe)
        {
            _generador.P05ImpuestosTrasladoIva(tasa, importe);
        }

        /// <summary>
        /// Agrega los datos generales del certificado
        /// </summary>
        [ComVisible(true)]
        public bool P06_DatosGenerales(byte[] certificado)
        {
            // Returns the generator's result directly and does not copy the generator's message
            // into MensajeError, unlike the path overload below.
            return _generador.P06_DatosGenerales(certificado);
        }

        /// <summary>
        /// In the path overload, a missing file is reported with a fixed message before the
        /// generator is touched. File.Exists also returns false for a null or empty path or one the
        /// process cannot access, so those cases get the same message.
        /// </summary>
        [ComVisible(true)]
        public bool P06_DatosGenerales(string rutaCertificado)
        {
            if (System.IO.File.Exists(rutaCertificado))
            {
                // The whole file is read into memory and passed to the same generator method the
                // byte-array overload calls, so both overloads end in one code path.
                if (_generador.P06_DatosGenerales(System.IO.File.ReadAllBytes(rutaCertificado)))
                    return true;
                else
                {
                    MensajeError = _generador.MensajeError;
                    return false;
                }
            }
            else
            {
                MensajeError = "El certificado no existe en la ruta especificada";
                return false;
            }
        }

        /// <summary>
        /// Genera la cadena original del CFD
        /// </summary>
        [ComVisible(true)]
        public bool P07GenerarCadenaOriginal()
        {            
            // The original string is copied into CadenaOriginalCfd only on success. After a failed
            // attempt the property keeps the last successful result, or null if none has
            // succeeded.
            if (_generador.P07GenerarCadenaOriginal())
            {
                CadenaOriginalCfd = _generador.CadenaOriginalCfd;
                return true;
            }
            else
            {
                MensajeError = _generador.MensajeError;
                return false;
            }
        }

        /// <summary>
        /// Genera el sello digital
        /// </summary>
        [ComVisible(true)]
        public bool P08GenerarSelloDigital(byte[] keyFile, string passwordKey)
        {
            // Byte-array overload: the generator's result is returned as is, and MensajeError on
            // this facade is left as it was.
            return _generador.P08GenerarSelloDigital(keyFile, passwordKey);
        }

        /// <summary>
        /// Path overload. Unlike the path form of P06_DatosGenerales, the key is not read here.
        /// After the existence check the path string itself goes to the generator's string
        /// overload.
        /// </summary>
        [ComVisible(true)]
        public bool P08GenerarSelloDigital(string rutaKey, string passwordKey)
        {
            // A null, empty or inaccessible path also fails this check, so it gets the same
            // not-found message as a missing file.
            if (System.IO.File.Exists(rutaKey))
            {
                if (_generador.P08GenerarSelloDigital(rutaKey, passwordKey))
                    return true;
                else
                {
                    MensajeError = _generador.MensajeError;
                    return false;
                }
            }
            else
            {
                MensajeError = "No se encontró el archivo .key en la ruta especificada.";
                return false;
            }
        }

        /// <summary>
        /// Timbrado del comprobante actual
        /// </summary>
        [ComVisible(true)]
        public bool P09TimbrarDocumento(bool esPrueba, bool validacionPrevia)
        {
            // On success seven snapshot properties are filled: five from the stamp object, one
            // from the generator's SAT string and the emitter certificate number from the document
            // object. On failure none of them is touched, so values from an earlier successful
            // stamping stay visible next to the new error.
            if (_generador.P09TimbrarDocumento(esPrueba,validacionPrevia))
            {
                // The "s" format is the invariant sortable pattern yyyy-MM-ddTHH:mm:ss, with no
                // fractional seconds and no offset, so the text does not depend on the current
                // culture.
                TfdFechaTimbrado = (_generador.Tfd.FechaTimbrado).ToString("s");
                TfdNoCertificadoSat = _generador.Tfd.noCertificadoSAT;
                TfdSelloCfd = _generador.Tfd.selloCFD;
                TfdSelloSat = _generador.Tfd.selloSAT;
                TfdUuid = _generador.Tfd.UUID;
                // A snapshot of the live CadenaSat property taken at this moment.
                TfdCadenaSat = _generador.CadenaSat;
                // Taken from the document object held by the generator, not from the stamp object
                // used for the lines above.
                TfdNoCertificadoEmisor = _generador.Cfd.noCertificado;
                
                return true;
            }
            else
            {
                MensajeError = _generador.MensajeError;
                return false;
            }
        }

        /// <summary>
        /// Timbrado de un Xml almacenado en la ruta especificada
        /// </summary>
        [ComVisible(true)]
        public bool P09TimbrarDocumento(string rutaXml, bool esPrueba, bool validacionPrevia)
        {
            // Stamps a file given by path and returns the generator's result unchanged. Neither
            // the Tfd snapshot properties nor MensajeError are set here, so after this overload
            // they still hold whatever an earlier call left.
            return _generador.P09TimbrarDocumento(rutaXml, esPrueba, validacionPrevia);
        }

        /// <summary>
        /// Agrega un complemento de donácion al comprobante
        /// </summary>
        [ComVisible(true)]
        public void P20AgregaComplementoDonataria(string leyenda, string noAutorizacion, string fechaAutorizacion)
        {
            // All three values, including the authorization date, are forwarded as text.
            _generador.P20AgregaComplementoDonataria(leyenda,noAutorizacion,fechaAutorizacion);
        }

        /// <summary>
        /// Cancelar el comprobante actual
        /// </summary>
        [ComVisible(true)]
        public bool P99CancelarDocumento(string rfcEmisor, string uuid, string rutaCer, string rutaKey, string passwordKey)
        {
            // The certificate and key paths go straight to the generator without an existence
            // check here, unlike P06_DatosGenerales and P08GenerarSelloDigital. The
            // acknowledgement is copied into AcuseCancelacion only on success.
            if (_generador.P99CancelarDocumento(rfcEmisor, uuid, rutaCer, rutaKey, passwordKey))
            {
                AcuseCancelacion = _generador.AcuseCancelacion;
                return true;
            }
            else
            {
                MensajeError = _generador.MensajeError;
                return false;
            }
            
        }

        /// <summary>
        /// Genera el Cbb del comprobante actual
        /// </summary>
        [ComVisible(true)]
        public bool P98GenerarCbb(string totalFactura, string rfcEmisor, string rfcReceptor, string uuid, string rutaParaGuardar)
        {
            // Builds the QR from the caller's arguments instead of from the generator's CadenaCbb,
            // so it does not depend on a document having been built on this Fachada. Any exception
            // from generating or saving is caught and returned as false with its message.
            try
            {
                GeneradorCbb generador = new GeneradorCbb();

                // TryParse uses the current culture. Text that fails to parse sets MensajeError
                // and returns false without generating the QR. For example, "1,234.50"
                // gives 1234.50 under a culture using "." for decimals.
                decimal total;
                if (!decimal.TryParse(totalFactura, out total))
                {
                    MensajeError = "El total de la factura no tiene un formato válido.";
                    return false;
                }
                // The parsed decimal, not the caller's text, is what reaches GenerarCadenaCbb
                // together with both RFCs and the UUID.
                var cadenaCbb = generador.GenerarCadenaCbb(total, rfcEmisor, rfcReceptor, uuid);
                // Saved in SVG form, the same fixed format GuardarCbb uses.
                if (!generador.GuardarCbb(cadenaCbb, rutaParaGuardar, FormatoCbb.Svg))
                {
                    MensajeError = generador.MensajeError;
                    return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }

        #region Complemento Nomina
                
        /// <summary>
        /// Agrega el complemento nomina V1.1
        /// </summary>        
        [ComVisible(true)]
        public void P21AgregarComplementoNomina(string registroPatronal, string numEmpleado, string curp, string tipoRegimen, string numSeguridadSocial,
            string fechaPago, string fechaInicialPago, string fechaFinalPago, string numDiasPagados, string departamento, string clabe,
            string banco, string fechaInicioRelLaboral, string antiguedad, string puesto, string tipoContrato, string tipoJornada,
            string periodicidadPago, string salarioBaseCotApor, string riesgoPuesto, string salarioDiarioIntegrado)
        {
            // Every conversion runs before the forward, so a bad value throws before the generator
            // is called and the catch turns it into MensajeError. The method returns nothing, so a
            // COM client must read MensajeError afterwards to learn the outcome.
            try
            {
                // Numbers and dates are parsed with the current culture. For example, tipoRegimen
                // "2" becomes 2, while "2.5" or an empty string throws FormatException and ends in
                // the catch. A null tipoRegimen becomes 0 and a null date becomes
                // DateTime.MinValue, so both are forwarded without error.
                _generador.P21AgregarComplementoNomina
                (registroPatronal, numEmpleado, curp, Convert.ToInt32(tipoRegimen), numSeguridadSocial,
                Convert.ToDateTime(fechaPago), Convert.ToDateTime(fechaInicialPago), Convert.ToDateTime(fechaFinalPago), Convert.ToInt32(numDiasPagados),
                departamento, clabe, banco, Convert.ToDateTime(fechaInicioRelLaboral), Convert.ToInt32(antiguedad), puesto, tipoContrato, tipoJornada, periodicidadPago,
                Convert.ToDecimal(salarioBaseCotApor), Convert.ToInt32(riesgoPuesto), Convert.ToDecimal(salarioDiarioIntegrado));
                // Cleared on success so that a message left by an earlier failed call is not read
                // as a failure of this one. No other method in this class clears it.
                MensajeError = "";
            }
            catch (Exception ex)
            {
                // The catch also receives exceptions thrown inside the generator call, not only
                // conversion errors.
                MensajeError = ex.Message;
            }
        }

        /// <summary>
        /// Genera el complemento del comprobante actual
        /// </summary>        
        [ComVisible(true)]
        public void P21AgregarComplementoNomina_Cerrar()
        {
            // The facade does not record whether the payroll add succeeded; this call is forwarded
            // regardless.
            _generador.P21AgregarComplementoNomina_Cerrar();
        }

        /// <summary>
        /// Agrega los datos de las deducciones del complemento
        /// </summary>        
        [ComVisible(true)]
        public void P21AgregarComplementoNomina_Deducciones(string tipoDeduccion, string clave, string concepto, string importeGravado, string importeExento)
        {
            // Unlike P21AgregarComplementoNomina, conversion errors are not caught here. A
            // non-numeric amount throws FormatException out to the COM caller and MensajeError
            // stays as it was, while null converts to 0.
            _generador.P21AgregarComplementoNomina_Deducciones(tipoDeduccion, clave, concepto, Convert.ToDecimal(importeGravado), Convert.ToDecimal(importeExento));
        }

        /// <summary>
        /// Agrega los datos de las horas extra al complemento
        /// </summary>        
        [ComVisible(true)]
        public void P21AgregarComplementoNomina_HorasExtra(string dias, string tipoHoras, string horasExtra, string importePagado)
        {
            // Only "Dobles", in any letter case, selects Dobles. Every other value, including
            // "Triples", null, an empty string or a misspelling, selects Triples.
            NominaHorasExtraTipoHoras horas = string.Equals(tipoHoras,"Dobles",StringComparison.InvariantCultureIgnoreCase)? 
                NominaHorasExtraTipoHoras.Dobles : NominaHorasExtraTipoHoras.Triples;
            // dias and horasExtra go through Convert.ToInt32, so "1.5" throws instead of rounding,
            // and the exception reaches the COM caller uncaught.
            _generador.P21AgregarComplementoNomina_HorasExtra(Convert.ToInt32(dias), horas, Convert.ToInt32(horasExtra), Convert.ToDecimal(importePagado));
        }

        /// <summary>
        /// Agrega los datos de las Incapacidades al complemento
        /// </summary>        
        [ComVisible(true)]
        public void P21AgregarComplementoNomina_Incapacidad(string diasIncapacidad, string tipoIncapacidad, string descuento)
        {
            // Days are converted as a decimal, so a fractional count such as "1.5" is accepted.
            // The type goes through Convert.ToInt32 and must be a whole number.
            _generador.P21AgregarComplementoNomina_Incapacidad(Convert.ToDecimal(diasIncapacidad), Convert.ToInt32(tipoIncapacidad), Convert.ToDecimal(descuento));
        }

        /// <summary>
        /// Agrega los datos de las percepciones del complemento
        /// </summary>        
        [ComVisible(true)]
        public void P21AgregarComplementoNomina_Percepciones(string tipoPercepcion, string clave, string concepto, string importeGravado, string importeExento)
        {
            // Mirrors the deduction method: the text fields are forwarded and both amounts are
            // converted with the current culture, with no catch around the conversion.
            _generador.P21AgregarComplementoNomina_Percepciones(tipoPercepcion, clave, concepto, Convert.ToDecimal(importeGravado), Convert.ToDecimal(importeExento));
        }

        #endregion

        #region Complemento ImpuestoLocal Hidalgo
        /// <summary>
        /// Genera el complemento del comprobante actual
        /// </summary>        
        [ComVisible(true)]
        public void P22AgregarComplementoImpuestoLocal_Cerrar()
        {
            _generador.P22AgregarComplementoImpuestoLocal_Cerrar();
        }

        /// <summary>
        /// Agrega los datos de las retenciones al complemento
        /// </summary>        
        [ComVisible(true)]
        public void P22AgregarComplementoImpuestoLocal_Retenciones(string impLocRetenido, string tasadeRetencion, string importe)
        {
            // Rate and amount are converted to decimal with the current culture before forwarding.
            // A bad value throws out to the caller, and in that case nothing is forwarded.
            _generador.P22AgregarComplementoImpuestoLocal_Retenciones(impLocRetenido, Convert.ToDecimal(tasadeRetencion), Convert.ToDecimal(importe));
        }

        /// <summary>
        /// Agrega los datos de los traslados al complemento
        /// </summary>        
        [ComVisible(true)]
        public void P22AgregarComplementoImpuestoLocal_Traslados(string impLocTrasladado, string tasadeTraslado, string importe)
        {
            // Same conversion and failure behaviour as the retention method above.
            _generador.P22AgregarComplementoImpuestoLocal_Traslados(impLocTrasladado, Convert.ToDecimal(tasadeTraslado), Convert.ToDecimal(importe));
        }        
        #endregion

        #region Acciones sobre el Xml

        /// <summary>
        /// Devuelve el Xml en una cadena
        /// </summary>
        [ComVisible(true)]
        public string P97LeerXmlV32(Byte[] xmlFile)
        {
            return _generador.P97LeerXmlV32(xmlFile);
        }

        /// <summary>
        /// Path overload. The path goes unread to the generator's string overload, with no
        /// existence check here.
        /// </summary>
        [ComVisible(true)]
        public string P97LeerXmlV32(string rutaXml)
        {
            return _generador.P97LeerXmlV32(rutaXml);
        }

        /// <summary>
        /// Valida el Xml contra la estructura del esquema
        /// </summary>
        [ComVisible(true)]
        public bool P98ValidarDocumento(byte[] xmlFile)
        {
            return _generador.P98ValidarDocumento(xmlFile);
        }

        /// <summary>
        /// Both validation overloads return the generator's result directly and leave MensajeError
        /// unchanged.
        /// </summary>
        [ComVisible(true)]
        public bool P98ValidarDocumento(string rutaXml)
        {
            return _generador.P98ValidarDocumento(rutaXml);
        }

        /// <summary>
        /// Permite cancelar el documento
        /// </summary>
        [ComVisible(true)]
        public bool P99CancelarDocumento(string rfcEmisor, string uuid, byte[] cerFile, byte[] keyFile, string passwordKey)
        {
            // Byte-array form of the cancellation, with the same handling as the path form: the
            // acknowledgement is copied only on success and the generator's message only on
            // failure.
            if (_generador.P99CancelarDocumento(rfcEmisor, uuid, cerFile, keyFile, passwordKey))
            {
                AcuseCancelacion = _generador.AcuseCancelacion;
                return true;
            }
            else
            {
                MensajeError = _generador.MensajeError;
                return false;
            }
        }
        #endregion

        #region Complemento Detallista

        /// <summary>
        /// Agrega el nodo detallista al comprobante
        /// Parámetro Requerido        
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista01_Detallista(string documentStatus, string paymentIdentification)
        {
            // new T() on an enum gives its default, the value 0. Text that matches none of the
            // branches below, including null, leaves that default in place, so an unrecognised
            // status is forwarded as the zero value and no error is raised.
            DetallistaDocumentStatus enumDocumentStatus = new DetallistaDocumentStatus();
            // Matching uses the invariant culture and ignores case, so "copy", "Copy" and "COPY"
            // all match. Spaces are not trimmed, so " COPY" matches nothing and falls through to
            // the default.
            if (string.Equals(documentStatus, "COPY", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDocumentStatus = DetallistaDocumentStatus.COPY;
            }
            else if (string.Equals(documentStatus, "DELETE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDocumentStatus = DetallistaDocumentStatus.DELETE;
            }
            else if (string.Equals(documentStatus, "ORIGINAL", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDocumentStatus = DetallistaDocumentStatus.ORIGINAL;
            }
            else if (string.Equals(documentStatus, "REEMPLAZA", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDocumentStatus = DetallistaDocumentStatus.REEMPLAZA;
            }

            // Same default-then-match pattern for the payment entity type. Eight names are
            // recognised, and anything else forwards the enum's zero value.
            DetallistaRequestForPaymentIdentificationEntityType enumPayment = new DetallistaRequestForPaymentIdentificationEntityType();
            if (string.Equals(paymentIdentification, "AUTO_INVOICE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.AUTO_INVOICE;
            }
            else if (string.Equals(paymentIdentification, "CREDIT_NOTE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.CREDIT_NOTE;
            }
            else if (string.Equals(paymentIdentification, "DEBIT_NOTE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.DEBIT_NOTE;
            }
            else if (string.Equals(paymentIdentification, "HONORARY_RECEIPT", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.HONORARY_RECEIPT;
            }
            else if (string.Equals(paymentIdentification, "INVOICE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.INVOICE;
            }
            else if (string.Equals(paymentIdentification, "LEASE_RECEIPT", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.LEASE_RECEIPT;
            }
            else if (string.Equals(paymentIdentification, "PARTIAL_INVOICE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.PARTIAL_INVOICE;
            }
            else if (string.Equals(paymentIdentification, "TRANSPORT_DOCUMENT", StringComparison.InvariantCultureIgnoreCase))
            {
                enumPayment = DetallistaRequestForPaymentIdentificationEntityType.TRANSPORT_DOCUMENT;
            }

            // Both enums are forwarded whether or not their text matched, so unrecognised input
            // reaches the generator as zero values.
            _generador.ComplementoDetallista01_Detallista(enumDocumentStatus, enumPayment);
        }

        /// <summary>
        /// Agrega el nodo specialInstruction del complemento donde se indicarán los textos
        /// </summary>
        [ComVisible(true)]
        public bool ComplementoDetallista02_SpecialInstruction(string specialInstructionCode, string textos)
        {
            // Four codes are recognised and other text forwards the zero value. The bool result
            // comes from the generator unchanged.
            DetallistaSpecialInstructionCode enumSpecialInstructionCode = new DetallistaSpecialInstructionCode();
            if (string.Equals(specialInstructionCode, "AAB", StringComparison.InvariantCultureIgnoreCase))
            {
                enumSpecialInstructionCode = DetallistaSpecialInstructionCode.AAB;
            }
            else if (string.Equals(specialInstructionCode, "DUT", StringComparison.InvariantCultureIgnoreCase))
            {
                enumSpecialInstructionCode = DetallistaSpecialInstructionCode.DUT;
            }
            else if (string.Equals(specialInstructionCode, "PUR", StringComparison.InvariantCultureIgnoreCase))
            {
                enumSpecialInstructionCode = DetallistaSpecialInstructionCode.PUR;
            }
            else if (string.Equals(specialInstructionCode, "ZZZ", StringComparison.InvariantCultureIgnoreCase))
            {
                enumSpecialInstructionCode = DetallistaSpecialInstructionCode.ZZZ;
            }
            return _generador.ComplementoDetallista02_SpecialInstruction(enumSpecialInstructionCode, textos);
        }

        /// <summary>
        /// Agregar identificación de la orden de compra
        /// </summary>
        [ComVisible(true)]
        public bool ComplementoDetallista03_OrderIdentification(string fechaReferencia)
        {
            return _generador.ComplementoDetallista03_OrderIdentification(fechaReferencia);
        }

        /// <summary>
        /// Agrega el nodo identificacion de referencia para la identificación de la orden de compra
        /// </summary>
        [ComVisible(true)]
        public bool ComplementoDetallista04_IdentificacionDeOrden_AgregarIdentificacionReferencia(string valor)
        {
            // The reference type is fixed at ON, so the caller supplies only the value.
            return _generador.ComplementoDetallista04_IdentificacionDeOrden_AgregarIdentificacionReferencia(valor, DetallistaOrderIdentificationReferenceIdentificationType.ON);
        }

        /// <summary>
        /// Agregar información adicional.
        /// </summary>
        [ComVisible(true)]
        public bool ComplementoDetallista05_InformacionAdicional(string valor, string identiType)
        {
            // Eight codes are recognised with the same case-insensitive pattern. Unmatched text
            // forwards the zero value.
            DetallistaReferenceIdentificationType enumReferenceIdentification = new DetallistaReferenceIdentificationType();

            if (string.Equals(identiType, "AAE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.AAE;
            }
            else if (string.Equals(identiType, "ACE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.ACE;
            }
            else if (string.Equals(identiType, "ATZ", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.ATZ;
            }
            else if (string.Equals(identiType, "AWR", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.AWR;
            }
            else if (string.Equals(identiType, "CK", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.CK;
            }
            else if (string.Equals(identiType, "DQ", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.DQ;
            }
            else if (string.Equals(identiType, "IV", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.IV;
            }
            else if (string.Equals(identiType, "ON", StringComparison.InvariantCultureIgnoreCase))
            {
                enumReferenceIdentification = DetallistaReferenceIdentificationType.ON;
            }
            return _generador.ComplementoDetallista05_InformacionAdicional(valor, enumReferenceIdentification);
        }

        /// <summary>
        /// Agrega al nodo de identificación de orden de compra un nodo con la fecha de la referencia.
        /// </summary>
        [ComVisible(true)]
        public bool ComplementoDetallista06_AgregarNotasDeEntrega_Opcional(string fechaDeReferencia)
        {
            return _generador.ComplementoDetallista06_AgregarNotasDeEntrega_Opcional(fechaDeReferencia);
        }

        /// <summary>
        /// Agregar un numero de referencia a las notas de entrega
        /// </summary>
        [ComVisible(true)]
        public bool ComplementoDetallista07_NotasDeEntrega_AgregarReferencia(string valor)
        {
            return _generador.ComplementoDetallista07_NotasDeEntrega_AgregarReferencia(valor);
        }

        /// <summary>
        /// Agregar el comprador al complemento. Parámetro Requerido
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista08_AgregarComprador(string numeroDeLocalizacionGlobal, string nombreContacto)
        {
            _generador.ComplementoDetallista08_AgregarComprador(numeroDeLocalizacionGlobal, nombreContacto);
        }

        /// <summary>
        /// Agregar el vendedor al complemento
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista09_AgregarVendedor_Opcional(string numeroDeLocalizacionGlobal, string valor, string tipoIdenti)
        {
            // Two identification kinds are recognised. Any other text leaves the default value,
            // which is forwarded along with the two text arguments.
            DetallistaSellerAlternatePartyIdentificationType enumSellerAlternatePartyIdentificationType =
                new DetallistaSellerAlternatePartyIdentificationType();
            if (string.Equals(tipoIdenti, "IEPS_REFERENCE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumSellerAlternatePartyIdentificationType = DetallistaSellerAlternatePartyIdentificationType.IEPS_REFERENCE;
            }
            else if (string.Equals(tipoIdenti, "SELLER_ASSIGNED_IDENTIFIER_FOR_A_PARTY", StringComparison.InvariantCultureIgnoreCase))
            {
                enumSellerAlternatePartyIdentificationType = DetallistaSellerAlternatePartyIdentificationType.SELLER_ASSIGNED_IDENTIFIER_FOR_A_PARTY;
            }

            _generador.ComplementoDetallista09_AgregarVendedor_Opcional(numeroDeLocalizacionGlobal, valor, enumSellerAlternatePartyIdentificationType);
        }

        /// <summary>
        /// Agregar un nodo de información de envio...
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista10_AgregarEnvioA_Opcional(string numeroDeLocalizacionGlobal)
        {
            _generador.ComplementoDetallista10_AgregarEnvioA_Opcional(numeroDeLocalizacionGlobal);
        }

        /// <summary>
        /// Agregar la información de envío.
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista11_EnvioA_AgregarInformacionEnvio(string valor, string tipOp)
        {

            // Matching ignores case, so "postalcode" selects postalCode. Four choices are
            // recognised, and anything else forwards the enum's zero value.
            ItemsChoiceType enumItemsChoiceType = new ItemsChoiceType();

            if(string.Equals(tipOp, "city", StringComparison.InvariantCultureIgnoreCase))
            {
                enumItemsChoiceType = ItemsChoiceType.city;
            }
            else if(string.Equals(tipOp, "name", StringComparison.InvariantCultureIgnoreCase))
            {
                enumItemsChoiceType = ItemsChoiceType.name;
            }
            else if (string.Equals(tipOp, "postalCode", StringComparison.InvariantCultureIgnoreCase))
            {
                enumItemsChoiceType = ItemsChoiceType.postalCode;
            }
            else if (string.Equals(tipOp, "streetAddressOne", StringComparison.InvariantCultureIgnoreCase))
            {
                enumItemsChoiceType = ItemsChoiceType.streetAddressOne;
            }
            
            _generador.ComplementoDetallista11_EnvioA_AgregarInformacionEnvio(valor, enumItemsChoiceType);
        }

        /// <summary>
        /// Agrega la información de quien envio la factura
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista12_InvoiceCreator_Opcional(string numeroDeLocalizacionGlobal)
        {
            _generador.ComplementoDetallista12_InvoiceCreator_Opcional(numeroDeLocalizacionGlobal);
        }

        /// <summary>
        /// Agrega el nombre y la dirreción de quien envio la factura
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista13_InvoiceCreator_NameAndAddress(string ciudad, string nombre, string codigoPostal, string calle)
        {
            _generador.ComplementoDetallista13_InvoiceCreator_NameAndAddress(ciudad, nombre, codigoPostal, calle);
        }

        /// <summary>
        /// Agrega la información adicional de quien envió la factura (Información adicional)
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista14_InvoiceCreator_PartyIdentification(string alternatePartyIdentificationValue, string tipoAlt)
        {
            // IA and VA are the only recognised codes. Anything else forwards the default value.
            DetallistaInvoiceCreatorAlternatePartyIdentificationType enumAlternatePartyIdentification =
                new DetallistaInvoiceCreatorAlternatePartyIdentificationType();

            if (string.Equals(tipoAlt, "IA", StringComparison.InvariantCultureIgnoreCase))
            {
                enumAlternatePartyIdentification = DetallistaInvoiceCreatorAlternatePartyIdentificationType.IA;
            }
            else if (string.Equals(tipoAlt, "VA", StringComparison.InvariantCultureIgnoreCase))
            {
                enumAlternatePartyIdentification = DetallistaInvoiceCreatorAlternatePartyIdentificationType.VA;
            }

            _generador.ComplementoDetallista14_InvoiceCreator_PartyIdentification(alternatePartyIdentificationValue, enumAlternatePartyIdentification);
        }

        /// <summary>
        /// Agrega los datos de la aduana, opcional
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista15_Customs(string numeroDeLocalizacionGlobal)
        {
            _generador.ComplementoDetallista15_Customs(numeroDeLocalizacionGlobal);
        }

        /// <summary>
        /// Agregar datos de la moneda
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista16_Currency(string tipoMoneda, string tasaDeCambio)
        {
            // Three currency codes are recognised. Any other code, such as "EUR", forwards the
            // enum's zero value and raises no error.
            DetallistaCurrencyCurrencyISOCode enumCurrencyISOcode = new DetallistaCurrencyCurrencyISOCode();

            if (string.Equals(tipoMoneda, "MXN", StringComparison.InvariantCultureIgnoreCase))
            {
                enumCurrencyISOcode = DetallistaCurrencyCurrencyISOCode.MXN;
            }
            else if (string.Equals(tipoMoneda, "USD", StringComparison.InvariantCultureIgnoreCase))
            {
                enumCurrencyISOcode = DetallistaCurrencyCurrencyISOCode.USD;
            }
            else if (string.Equals(tipoMoneda, "XEU", StringComparison.InvariantCultureIgnoreCase))
            {
                enumCurrencyISOcode = DetallistaCurrencyCurrencyISOCode.XEU;
            }
            // The exchange rate is converted with the current culture after the code is chosen, so
            // the accepted decimal separator depends on the machine's settings. A bad rate throws
            // out to the caller, and in that case nothing is forwarded.
            _generador.ComplementoDetallista16_Currency(enumCurrencyISOcode, Convert.ToDecimal(tasaDeCambio));
        }

        /// <summary>
        /// Agrega el tipo de moneda utilizada en la factura. En UN/EDIFACT C1004. Ejemplo BILLING_CURRENCY
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista17_Currency_CurrencyFunction(string currenci)
        {
            // Three currency functions are recognised, and other text forwards the zero value.
            DetallistaCurrencyCurrencyFunction enumdetallistaCurrencyCurrencyFuntion =
                new DetallistaCurrencyCurrencyFunction();

            if (string.Equals(currenci, "BILLING_CURRENCY", StringComparison.InvariantCultureIgnoreCase))
            {
                enumdetallistaCurrencyCurrencyFuntion = DetallistaCurrencyCurrencyFunction.BILLING_CURRENCY;
            }
            else if (string.Equals(currenci, "PAYMENT_CURRENCY", StringComparison.InvariantCultureIgnoreCase))
            {
                enumdetallistaCurrencyCurrencyFuntion = DetallistaCurrencyCurrencyFunction.PAYMENT_CURRENCY;
            }
            else if (string.Equals(currenci, "PRICE_CURRENCY", StringComparison.InvariantCultureIgnoreCase))
            {
                enumdetallistaCurrencyCurrencyFuntion = DetallistaCurrencyCurrencyFunction.PRICE_CURRENCY;
            }
            _generador.ComplementoDetallista17_Currency_CurrencyFunction(enumdetallistaCurrencyCurrencyFuntion);
        }

        /// <summary>
        /// Agrega las condiciones y notas especiales del comprador cuando colabora con los pagos
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista18_PaymentTerms(string spaymentTermsEvent, bool paymentTermsRelationTimeSpecified)
        {
            // Two events are recognised, and other text forwards the zero value.
            DetallistaPaymentTermsPaymentTermsEvent enumDetallistaPayment = new DetallistaPaymentTermsPaymentTermsEvent();

            if (string.Equals(spaymentTermsEvent, "DATE_OF_INVOICE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDetallistaPayment = DetallistaPaymentTermsPaymentTermsEvent.DATE_OF_INVOICE;
            }
            else if(string.Equals(spaymentTermsEvent, "EFFECTIVE_DATE", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDetallistaPayment = DetallistaPaymentTermsPaymentTermsEvent.EFFECTIVE_DATE;
            }
            
            // The relation time is fixed at REFERENCE_AFTER_EVENT. The caller's bool is forwarded
            // next to it unchanged.
            _generador.ComplementoDetallista18_PaymentTerms(enumDetallistaPayment, DetallistaPaymentTermsPaymentTermsRelationTime.REFERENCE_AFTER_EVENT, paymentTermsRelationTimeSpecified);
        }

        /// <summary>
        /// Agrega información sobre las condiciones de pago
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista19_PaymentTerms_NetPayment(string periodo, string sTipo)
        {
            // Three term types are recognised, and others forward the zero value. periodo stays
            // text.
            DetallistaPaymentTermsNetPaymentNetPaymentTermsType enumDetallistaPaymentType =
                new DetallistaPaymentTermsNetPaymentNetPaymentTermsType();

            if (string.Equals(sTipo, "BASIC_DISCOUNT_OFFERED", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDetallistaPaymentType = DetallistaPaymentTermsNetPaymentNetPaymentTermsType.BASIC_DISCOUNT_OFFERED;
            }
            else if(string.Equals(sTipo, "BASIC_NET", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDetallistaPaymentType = DetallistaPaymentTermsNetPaymentNetPaymentTermsType.BASIC_NET;
            }
            else if(string.Equals(sTipo, "END_OF_MONTH", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDetallistaPaymentType = DetallistaPaymentTermsNetPaymentNetPaymentTermsType.END_OF_MONTH;
            }
            _generador.ComplementoDetallista19_PaymentTerms_NetPayment(periodo, enumDetallistaPaymentType);
        }

        /// <summary>
        /// Agrega un descuento
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista20_PaymentTerms_DiscountPayment(string porcentaje, string sTipoDescuento)
        {

            // Two discount types are recognised. porcentaje is forwarded as text, unlike the
            // percentage in the next method, which is converted to decimal.
            DetallistaPaymentTermsDiscountPaymentDiscountType enumDetallistaDiscountType =
                new DetallistaPaymentTermsDiscountPaymentDiscountType();

            if (string.Equals(sTipoDescuento, "ALLOWANCE_BY_PAYMENT_ON_TIME", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDetallistaDiscountType = DetallistaPaymentTermsDiscountPaymentDiscountType.ALLOWANCE_BY_PAYMENT_ON_TIME;
            }
            else if(string.Equals(sTipoDescuento, "SANCTION", StringComparison.InvariantCultureIgnoreCase))
            {
                enumDetallistaDiscountType = DetallistaPaymentTermsDiscountPaymentDiscountType.SANCTION;
            }

            _generador.ComplementoDetallista20_PaymentTerms_DiscountPayment(porcentaje, enumDetallistaDiscountType);
        }

        /// <summary>
        /// Agrega un nodo allowanceCharge        
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista21_AllowanceCharge(string porcentaje, string numeroSecuencia, string stipoCargo, string scargoTipoSolucion, string stipoServicioEspecial, bool servicioEspecialEspecificado)
        {
            // From here on, enum text is converted with Enum.Parse instead of if-else chains,
            // which changes failure handling. Matching still ignores case, but an unknown name
            // throws ArgumentException and null throws ArgumentNullException, both out to the COM
            // caller, instead of forwarding a default. A numeric string such as "0" is also
            // accepted.
            DetallistaAllowanceChargeAllowanceChargeType enumAllowanceChargeType = (DetallistaAllowanceChargeAllowanceChargeType)Enum.Parse(typeof(DetallistaAllowanceChargeAllowanceChargeType), stipoCargo, true);
            // All three enums are parsed before the percentage is converted, so the first bad
            // argument in that order decides which exception the caller sees, and in that case
            // nothing is forwarded.
            QuasaRo.ComplementoComprobante.detallistaAllowanceChargeSettlementType enumSettlementType = (detallistaAllowanceChargeSettlementType)Enum.Parse(typeof(detallistaAllowanceChargeSettlementType), scargoTipoSolucion, true);
            QuasaRo.ComplementoComprobante.detallistaAllowanceChargeSpecialServicesType enumAllowanceChargeSpecialServicesType = (detallistaAllowanceChargeSpecialServicesType)Enum.Parse(typeof(detallistaAllowanceChargeSpecialServicesType), stipoServicioEspecial, true);

            // The percentage is converted with the current culture. numeroSecuencia stays text,
            // and the bool passes through unchanged.
            _generador.ComplementoDetallista21_AllowanceCharge(Convert.ToDecimal(porcentaje), numeroSecuencia, enumAllowanceChargeType, enumSettlementType,
                enumAllowanceChargeSpecialServicesType, servicioEspecialEspecificado);
        }   

        /// <summary>
        /// Agrega un nodo de data                
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista22_LineItem(string number, string tipo)
        {
            // Both values are forwarded as text with no conversion.
            _generador.ComplementoDetallista22_LineItem(number, tipo);
        }

        /// <summary>
        /// Agrega el nodo additionalQuantity                
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista23_LineItem_AditionalQuantity(string sQuantityType, string textos)
        {
            // Parsed with Enum.Parse, so unknown quantity-type text throws instead of defaulting.
            DetallistaSelloLineItemQuantityType enumQuantityType = (DetallistaSelloLineItemQuantityType)Enum.Parse(typeof(DetallistaSelloLineItemQuantityType), sQuantityType, true);

            _generador.ComplementoDetallista23_LineItem_AditionalQuantity(enumQuantityType, textos);
        }

        /// <summary>
        /// Agrega el nodo LineItem_AllowanceCharge
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista24_LineItem_AllowanceCharge(string porcentajePorUnidad, string cantidadPorUnidad, string numeroSecuencial, string sAllowanceChargeType, string stipoCargoSolucion,
            bool tipoCargoSolucionEspecificado, string stipoServicioEspecial, bool tipoServicioEspecialEspecificado)
        {
            // Three enums are parsed in order. The per-unit amounts and the sequence number stay
            // text, unlike the top-level allowance, whose percentage is converted to decimal.
            DetallistaLineItemAllowanceChargeAllowanceChargeType enumLineItemAllowanceChargeType = (DetallistaLineItemAllowanceChargeAllowanceChargeType)Enum.Parse(typeof(DetallistaLineItemAllowanceChargeAllowanceChargeType), sAllowanceChargeType, true);
            DetallistaLineItemAllowanceChargeSettlementType enumSettlementType = (DetallistaLineItemAllowanceChargeSettlementType)Enum.Parse(typeof(DetallistaLineItemAllowanceChargeSettlementType), stipoCargoSolucion, true);
            DetallistaLineItemAllowanceChargeSpecialServicesType enumSpecialServices = (DetallistaLineItemAllowanceChargeSpecialServicesType) Enum.Parse(typeof(DetallistaLineItemAllowanceChargeSpecialServicesType), stipoServicioEspecial, true);

            _generador.ComplementoDetallista24_LineItem_AllowanceCharge(porcentajePorUnidad, cantidadPorUnidad, numeroSecuencial, enumLineItemAllowanceChargeType, enumSettlementType,
                tipoCargoSolucionEspecificado, enumSpecialServices, tipoServicioEspecialEspecificado);
        }

        /// <summary>
        /// Agrega el nodo LineItem_alternateTradeItemIdentification
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista25_LineItem_AlternateTradeItemIdentification(string textos, string stipoIdenteificacion)
        {
            // An unknown identification type throws ArgumentException before anything is
            // forwarded.
            DetallistaLineItemAlternateTradeItemIdentificationType enumIdentificationType = (DetallistaLineItemAlternateTradeItemIdentificationType)
                Enum.Parse(typeof(DetallistaLineItemAlternateTradeItemIdentificationType), stipoIdenteificacion, true);

            _generador.ComplementoDetallista25_LineItem_AlternateTradeItemIdentification(textos, enumIdentificationType);
        }

        /// <summary>
        /// Agrega el nodo LineItem_Customs
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista26_LineItem_Customs(string stipoIdentificacion, string partyIdentificacionValue, string numeroDeLocalizacionGlobal, string nombre,
            string fechaReferencia)
        {
            // Only the identification type is parsed. The reference date and the other values stay
            // text.
            DetallistaLineItemCustomsAlternatePartyIdentificationType enumAlternatePartyIdentification
                = (DetallistaLineItemCustomsAlternatePartyIdentificationType)Enum.Parse(typeof(DetallistaLineItemCustomsAlternatePartyIdentificationType), stipoIdentificacion, true);

            _generador.ComplementoDetallista26_LineItem_Customs(enumAlternatePartyIdentification, partyIdentificacionValue, numeroDeLocalizacionGlobal, nombre,
                fechaReferencia);
        }

        /// <summary>
        /// Agrega el nodo LineItem_ExtendedAttributes
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista27_LineItem_ExtendedAttributes(string fechaProduccion, bool fechaProduccionEspecificada, string valor)
        {
            // Nothing is parsed here. The production date stays text and its bool is forwarded
            // alongside it.
            _generador.ComplementoDetallista27_LineItem_ExtendedAttributes(fechaProduccion, fechaProduccionEspecificada, valor);
        }

        /// <summary>
        /// Agregar cantidad de la factura
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista28_LineItem_InvoicedQuantity(string invoicedQuantityText, string invoicedQuantityUniteOfMeasure)
        {
            // Quantity and unit of measure are both forwarded as text.
            _generador.ComplementoDetallista28_LineItem_InvoicedQuantity(invoicedQuantityText, invoicedQuantityUniteOfMeasure);
        }

        /// <summary>
        /// Agrega el nodo LineItem_LogisticUnits
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista29_LineItem_LogisticUnits(string serialShippingContainerCode, string sserialShippingContainerCodeType)
        {
            // Parsed with Enum.Parse, so an unknown container-code type throws before the forward.
            DetallistaLineItemLogisticUnitsSerialShippingContainerCodeType enumShippingContainerCodeType
                = (DetallistaLineItemLogisticUnitsSerialShippingContainerCodeType)Enum.Parse(typeof(DetallistaLineItemLogisticUnitsSerialShippingContainerCodeType), sserialShippingContainerCodeType, true);

            _generador.ComplementoDetallista29_LineItem_LogisticUnits(serialShippingContainerCode, enumShippingContainerCodeType);
        }

        /// <summary>
        /// Agrega el nodo Line_Item_PalletInformation
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista30_LineItem_PalletInformation(string descripcion, string cantidad, string sTipo)
        {
            // An unknown payment method throws. The description and the quantity stay text.
            DetallistaLineItemPalletInformationTransportMethodOfPayment enumPaymentTransport =
                (DetallistaLineItemPalletInformationTransportMethodOfPayment)Enum.Parse(typeof(DetallistaLineItemPalletInformationTransportMethodOfPayment), sTipo, true);

            _generador.ComplementoDetallista30_LineItem_PalletInformation(descripcion, cantidad, enumPaymentTransport);
        }

        /// <summary>
        /// Agrega el nodo LineItem_TotalLineAmount
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista31_LineItem_TotalLineAmount(string grossAmount, string netAmount)
        {
            // Both amounts are converted with the current culture. C# evaluates arguments left to
            // right, so grossAmount is converted first and, if both are invalid, the exception
            // concerns it.
            _generador.ComplementoDetallista31_LineItem_TotalLineAmount(Convert.ToDecimal(grossAmount), Convert.ToDecimal(netAmount));
        }

        /// <summary>
        /// Agregar el nodo TradeItemDescriptionInformation
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista32_LineItem_TradeItemDescriptionInformation(string slanguage, bool languageEspecified, string longText)
        {
            // The language is parsed even when languageEspecified is false, so the text must still
            // be a valid name.
            DetallistaLineItemTradeItemDescriptionInformationLanguage enumLanguage =
                (DetallistaLineItemTradeItemDescriptionInformationLanguage)Enum.Parse(typeof(DetallistaLineItemTradeItemDescriptionInformationLanguage), slanguage, true);

            _generador.ComplementoDetallista32_LineItem_TradeItemDescriptionInformation(enumLanguage, languageEspecified, longText);
        }

        /// <summary>
        /// Agrega el nodo tradeItemIdentification
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista33_LineItem_TradeItemIdentification(string gtin)
        {
            // The GTIN is forwarded as given, with no length or check-digit test here.
            _generador.ComplementoDetallista33_LineItem_TradeItemIdentification(gtin);
        }

        /// <summary>
        /// Agrega el nodo TradeItemTaxInformation
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista34_LineItem_TradeItemTaxInformation(string referenceNumber, string staxCategoria, bool taxCategorySpecified, string staxTypeDescription,
            string taxAmount, string taxPercentage)
        {
            // Both enums are parsed before either amount is converted, and taxAmount is converted
            // before taxPercentage, so the first invalid argument in that order raises the
            // exception.
            DetallistaLineItemTradeItemTaxInformationTaxCategory enumTaxType = (DetallistaLineItemTradeItemTaxInformationTaxCategory)Enum.Parse(typeof(DetallistaLineItemTradeItemTaxInformationTaxCategory), staxCategoria, true);
            DetallistaLineItemTradeItemTaxInformationTaxTypeDescription enumTaxTypeDescription = (DetallistaLineItemTradeItemTaxInformationTaxTypeDescription)
                Enum.Parse(typeof(DetallistaLineItemTradeItemTaxInformationTaxTypeDescription), staxTypeDescription, true);

            _generador.ComplementoDetallista34_LineItem_TradeItemTaxInformation(referenceNumber, enumTaxType, taxCategorySpecified, enumTaxTypeDescription, Convert.ToDecimal(taxAmount), Convert.ToDecimal(taxPercentage));
        }

        /// <summary>
        /// Agrega el nodo Addientional Information
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista35_LineItem_AdditionalInformation(string valorEspecificacionReferencia, string stipoIdentificacionReferencia)
        {
            // An unknown reference type throws ArgumentException, and nothing is forwarded.
            DetallistaLineItemAdditionalInformationReferenceIdentificationType enumIdentificationType = (DetallistaLineItemAdditionalInformationReferenceIdentificationType)
                Enum.Parse(typeof(DetallistaLineItemAdditionalInformationReferenceIdentificationType), stipoIdentificacionReferencia, true);

            _generador.ComplementoDetallista35_LineItem_AdditionalInformation(valorEspecificacionReferencia, enumIdentificationType);
        }

        /// <summary>
        /// Agrega el nodo LineItem_GrossPrice
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista36_LineItem_GrossPrice(string grossPriceAmount)
        {
            // Converted with the current culture. Null becomes 0 and is forwarded as a zero price.
            _generador.ComplementoDetallista36_LineItem_GrossPrice(Convert.ToDecimal(grossPriceAmount));
        }

        /// <summary>
        /// Agrega el nodo LineItem_NetPrice
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista37_LineItem_NetPrice(string netPriceAmount)
        {
            // Same conversion as the gross price, so null also forwards zero.
            _generador.ComplementoDetallista37_LineItem_NetPrice(Convert.ToDecimal(netPriceAmount));
        }

        /// <summary>
        /// Agregar el nodo TotalAmount
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista38_TotalAmount(string cantidad)
        {
            // Null converts to 0, so an omitted amount forwards a zero total instead of failing.
            _generador.ComplementoDetallista38_TotalAmount(Convert.ToDecimal(cantidad));
        }

        /// <summary>
        /// Agregar el nodo TotalAllowanceCharge
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista38_TotalAllowanceCharge(string sChargeType, string amount, bool amountSpecified, string sServicesType, bool serviceTypeSpecified)
        {
            // Both enums are parsed before the amount is converted, even when the matching
            // Specified flags are false, so every argument must still hold a valid name.
            DetallistaTotalAllowanceChargeAllowanceOrChargeType enumChargeType = (DetallistaTotalAllowanceChargeAllowanceOrChargeType)
                Enum.Parse(typeof(DetallistaTotalAllowanceChargeAllowanceOrChargeType), sChargeType, true);
            DetallistaTotalAllowanceChargeSpecialServicesType enumServicesType = (DetallistaTotalAllowanceChargeSpecialServicesType)
                Enum.Parse(typeof(DetallistaTotalAllowanceChargeSpecialServicesType), sServicesType, true);

            _generador.ComplementoDetallista38_TotalAllowanceCharge(enumChargeType, Convert.ToDecimal(amount), amountSpecified, enumServicesType, serviceTypeSpecified);
        }

        /// <summary>
        /// Cierra el nodo de detallista y mapea el arreglo Xml hacia el objeto de dotnet
        /// </summary>
        [ComVisible(true)]
        public void ComplementoDetallista39_Cerrar()
        {
            // Forwarded with no state check, because the facade does not track which detallista
            // steps have been called.
            _generador.ComplementoDetallista39_Cerrar();
        }
        #endregion
    }
}
