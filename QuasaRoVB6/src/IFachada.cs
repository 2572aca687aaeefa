/*
 * Declares the dual COM interface through which a COM client such as a VB6 program builds, stamps,
 * validates and cancels documents. Get-only string and byte-array properties report results, and
 * three set-only integer properties take decimal counts. Methods grouped under numbered prefixes
 * from P01 to P99, then the Detallista complement and the Tfd properties, take every amount, date
 * and code as a string. The interface holds no state and enforces no call order; the numbered
 * prefixes only group and sort the members. Apart from the two P97LeerXmlV32 overloads, every
 * method returns void or bool and has no output parameter.
 */
#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace QuasaRoVB6
{
    /// <summary>
    /// The Guid is the interface ID written to the type library and registry, so changing it cuts
    /// off every compiled client. InterfaceIsDual exposes the members both through IDispatch, where
    /// callers use the DispId values, and through a vtable laid out in declaration order. Inserting
    /// or reordering members therefore breaks early-bound clients even when every DispId stays the
    /// same.
    /// </summary>
    [Guid("4E42D7C6-FD4E-4663-BF9D-CEF315A63F5C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IFachada
    {
        #region Propiedades

        /// <summary>
        /// A late-bound caller invokes the DispId number, not the name, so each value must stay
        /// unique and unchanged once published; here they run from 1 to 101 without gaps. Get-only
        /// properties export only a propget, so the client can read them but never assign them.
        /// </summary>
        [ComVisible(true)]
        [DispId(1)]
        string AcuseCancelacion { get; }

        [DispId(2)]
        [ComVisible(true)]
        string CadenaCbb { get; }

        [ComVisible(true)]
        [DispId(3)]
        string CadenaOriginalCfd { get; }

        [ComVisible(true)]
        [DispId(4)]
        string CadenaSat { get; }

        [DispId(5)]
        [ComVisible(true)]
        string MensajeError { get; }

        [DispId(6)]
        [ComVisible(true)]
        string NombreArchivoXml { get; }

        [ComVisible(true)]
        [DispId(7)]
        string NombreArchivoZip { get; }

        /// <summary>
        /// Set-only, so COM exports just a propput and the client cannot read the value back. The
        /// int carries no declared range, so any limit on the decimal count comes from the
        /// implementer.
        /// </summary>
        [ComVisible(true)]
        [DispId(8)]
        int NumeroDecimalesEnDetalle { set; }

        [DispId(9)]
        [ComVisible(true)]
        int NumeroDecimalesEnImpuestos { set; }

        [ComVisible(true)]
        [DispId(10)]
        int NumeroDecimalesEnTotales { set; }

        [ComVisible(true)]
        [DispId(11)]
        string SelloDigitalCfd { get; }

        /// <summary>
        /// A byte[] crosses COM as a SAFEARRAY of bytes, which a VB6 client receives as a Byte
        /// array.
        /// </summary>
        [DispId(12)]
        [ComVisible(true)]
        byte[] XmlUnZipRespuestaPac { get; }

        [ComVisible(true)]
        [DispId(13)]
        byte[] XmlZipRespuestaPac { get; }

        #endregion

        #region P01 Datos generales

        /// <summary>
        /// All 19 arguments are strings, including amounts such as subTotal and total and the three
        /// fecha fields, so neither side gets type checking from the COM layer. COM binds arguments
        /// by position, so adding, removing or reordering a parameter changes the contract for
        /// every caller.
        /// </summary>
        [ComVisible(true)]
        [DispId(14)]
        void P01DatosGenerales(
            string serie, string folio, string fecha, string formaDePago, string condicionesDePago, string subTotal,
            string descuento, string motivoDescuento, string tipoCambio, string moneda, string total,
            string tipoDeComprobante, string metodoDePago, string lugarExpedicion, string numCtaPago,
            string folioFiscalOrig, string serieFolioFiscalOrig, string fechaFolioFiscalOrig,
            string montoFolioFiscalOrig);

        #endregion

        #region P02 Emisores

        [DispId(15)]
        [ComVisible(true)]
        void P02Emisor(string rfc, string nombre);

        /// <summary>
        /// Uses the same ten-argument address layout, calle through codigoPostal, as
        /// P02EmisorExpedidoEn and P03ReceptorDomicilio, so one argument list serves all three.
        /// </summary>
        [ComVisible(true)]
        [DispId(16)]
        void P02EmisorDomicilioFiscal(
            string calle, string noExterior, string noInterior, string colonia, string localidad, string referencia,
            string municipio, string estado, string pais, string codigoPostal);

        [DispId(17)]
        [ComVisible(true)]
        void P02EmisorExpedidoEn(
            string calle, string noExterior, string noInterior, string colonia, string localidad, string referencia,
            string municipio, string estado, string pais, string codigoPostal);

        [ComVisible(true)]
        [DispId(18)]
        void P02EmisorRegimenFiscalAgregar(string regimen);

        #endregion

        #region P03 Receptores

        [DispId(19)]
        [ComVisible(true)]
        void P03Receptor(string rfc, string nombre);

        [DispId(20)]
        [ComVisible(true)]
        void P03ReceptorDomicilio(
            string calle, string noExterior, string noInterior,
            string colonia, string localidad, string referencia,
            string municipio, string estado, string pais, string codigoPostal);

        #endregion

        #region P04 Conceptos

        /// <summary>
        /// Every P04 method begins with the same six arguments: cantidad, unidad, noIdentificacion,
        /// descripcion, valorUnitario and importe. Each variant then appends its own fields: five
        /// for Iedu, two for Vehiculo, one for CuentaPredial and three for InformacionAduanal. The
        /// Iedu variant therefore takes 11 arguments in all.
        /// </summary>
        [ComVisible(true)]
        [DispId(21)]
        void P04ConceptoAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion,
                                string valorUnitario, string importe);

        [DispId(22)]
        [ComVisible(true)]
        void P04ConceptoComplementoIeduAgregar(
            string cantidad, string unidad, string noIdentificacion, string descripcion,
            string valorUnitario, string importe, string nombreAlumno, string curp,
            string nivelEducativo, string autRvoe, string rfcPago);

        [ComVisible(true)]
        [DispId(23)]
        void P04ConceptoComplementoVehiculoAgregar(
            string cantidad, string unidad, string noIdentificacion, string descripcion,
            string valorUnitario, string importe, string claveVehicular, string niv);

        [ComVisible(true)]
        [DispId(24)]
        void P04ConceptoCuentaPredialAgregar(
            string cantidad, string unidad, string noIdentificacion, string descripcion,
            string valorUnitario, string importe, string numeroCuentaPredial);

        [DispId(25)]
        [ComVisible(true)]
        void P04ConceptoInformacionAduanalAgregar(
            string cantidad, string unidad, string noIdentificacion, string descripcion,
            string valorUnitario, string importe, string aduanaNumero,
            string aduanaFecha, string aduanaNombre);

        #endregion

        #region P05 Impuestos Retenidos y Trasladados

        /// <summary>
        /// The retention methods take only an importe, while the traslado methods at DispIds 28 and
        /// 29 also take a tasa.
        /// </summary>
        [ComVisible(true)]
        [DispId(26)]
        void P05ImpuestosRetencionIsr(string importe);

        [ComVisible(true)]
        [DispId(27)]
        void P05ImpuestosRetencionIva(string importe);

        [ComVisible(true)]
        [DispId(28)]
        void P05ImpuestosTrasladoIeps(string tasa, string importe);

        [ComVisible(true)]
        [DispId(29)]
        void P05ImpuestosTrasladoIva(string tasa, string importe);

        #endregion

        #region P06 Datos para calcular los Sellos

        /// <summary>
        /// COM has no overloading, so the type library exporter keeps one of these two members
        /// under this name and gives the other a numeric suffix such as _2. A VB6 caller must use
        /// the exported names, and each overload keeps its own DispId, here 30 and 31. Overloaded
        /// pairs also appear for P08, P09, P97, P98 and P99.
        /// </summary>
        [ComVisible(true)]
        [DispId(30)]
        bool P06_DatosGenerales(byte[] certificado);

        [ComVisible(true)]
        [DispId(31)]
        bool P06_DatosGenerales(string rutaCertificado);

        #endregion

        #region P07 Cadena Original

        /// <summary>
        /// Takes no arguments, so it can only work on state the object gathered from earlier calls,
        /// and its bool is the only result it returns.
        /// </summary>
        [ComVisible(true)]
        [DispId(32)]
        bool P07GenerarCadenaOriginal();

        #endregion

        #region P08 Sello Digital

        /// <summary>
        /// This overload takes the key as bytes, and its sibling at DispId 34 takes a file path;
        /// both take the password as a plain string.
        /// </summary>
        [ComVisible(true)]
        [DispId(33)]
        bool P08GenerarSelloDigital(byte[] keyFile, string passwordKey);

        [ComVisible(true)]
        [DispId(34)]
        bool P08GenerarSelloDigital(string rutaKey, string passwordKey);

        #endregion

        #region P09 Timbrado

        /// <summary>
        /// The two flags are positional bools, and the overload at DispId 36 puts a rutaXml path
        /// ahead of them.
        /// </summary>
        [ComVisible(true)]
        [DispId(35)]
        bool P09TimbrarDocumento(bool esPrueba, bool validacionPrevia);

        [DispId(36)]
        [ComVisible(true)]
        bool P09TimbrarDocumento(string rutaXml, bool esPrueba, bool validacionPrevia);

        #endregion

        #region P20 Donatarias

        [ComVisible(true)]
        [DispId(37)]
        void P20AgregaComplementoDonataria(string leyenda, string noAutorizacion, string fechaAutorizacion);

        #endregion

        #region P21 Nómina

        /// <summary>
        /// Takes 21 string arguments, with dates, day counts and salary amounts all passed as text,
        /// so position alone ties each value to its field.
        /// </summary>
        [ComVisible(true)]
        [DispId(38)]
        void P21AgregarComplementoNomina(string registroPatronal, string numEmpleado, string curp, string tipoRegimen,
                                         string numSeguridadSocial, string fechaPago, string fechaInicialPago,
                                         string fechaFinalPago, string numDiasPagados, string departamento, string clabe,
                                         string banco, string fechaInicioRelLaboral, string antiguedad, string puesto,
                                         string tipoContrato, string tipoJornada, string periodicidadPago,
                                         string salarioBaseCotApor, string riesgoPuesto, string salarioDiarioIntegrado);

        /// <summary>
        /// Has no arguments and no result, so, like the P22 _Cerrar method, it can only act on
        /// state kept from earlier calls.
        /// </summary>
        [ComVisible(true)]
        [DispId(39)]
        void P21AgregarComplementoNomina_Cerrar();

        /// <summary>
        /// Deducciones and Percepciones (DispId 43) share one five-argument shape: a type, clave,
        /// concepto, then the gravado and exento amounts.
        /// </summary>
        [DispId(40)]
        [ComVisible(true)]
        void P21AgregarComplementoNomina_Deducciones(string tipoDeduccion, string clave, string concepto,
                                                      string importeGravado, string importeExento);

        [DispId(41)]
        [ComVisible(true)]
        void P21AgregarComplementoNomina_HorasExtra(string dias, string tipoHoras, string horasExtra,
                                                    string importePagado);

        [ComVisible(true)]
        [DispId(42)]
        void P21AgregarComplementoNomina_Incapacidad(string diasIncapacidad, string tipoIncapacidad, string descuento);

        [DispId(43)]
        [ComVisible(true)]
        void P21AgregarComplementoNomina_Percepciones(string tipoPercepcion, string clave, string concepto,
                                                      string importeGravado, string importeExento);

        #endregion

        #region P22 Impuestos Locales

        /// <summary>
        /// Declared ahead of Retenciones and Traslados, so its vtable slot comes first. Reordering
        /// these three would break early-bound clients.
        /// </summary>
        [DispId(44)]
        [ComVisible(true)]
        void P22AgregarComplementoImpuestoLocal_Cerrar();

        /// <summary>
        /// Retenciones and Traslados both take a tax name, a rate and an importe, all as strings.
        /// </summary>
        [ComVisible(true)]
        [DispId(45)]
        void P22AgregarComplementoImpuestoLocal_Retenciones(string impLocRetenido, string tasadeRetencion,
                                                             string importe);

        [ComVisible(true)]
        [DispId(46)]
        void P22AgregarComplementoImpuestoLocal_Traslados(string impLocTrasladado, string tasadeTraslado, string importe);

        #endregion

        #region P97 Abrir un CFD

        /// <summary>
        /// The only methods that return a string instead of void or bool. The two overloads differ
        /// in taking the XML as bytes or as a file path.
        /// </summary>
        [ComVisible(true)]
        [DispId(47)]
        string P97LeerXmlV32(byte[] xmlFile);

        [ComVisible(true)]
        [DispId(48)]
        string P97LeerXmlV32(string rutaXml);

        #endregion

        #region P98 Validar contra el SAT

        /// <summary>
        /// Both validation overloads report a bool only, with no output parameter for detail.
        /// </summary>
        [ComVisible(true)]
        [DispId(49)]
        bool P98ValidarDocumento(byte[] xmlFile);

        [ComVisible(true)]
        [DispId(50)]
        bool P98ValidarDocumento(string rutaXml);

        #endregion

        #region P99 Cancelar contra el SAT

        /// <summary>
        /// Both overloads keep rfcEmisor, uuid and passwordKey in the same positions. They differ
        /// only in whether the certificate and key arrive as byte arrays or as paths, so switching
        /// between them keeps the argument order.
        /// </summary>
        [ComVisible(true)]
        [DispId(51)]
        bool P99CancelarDocumento(string rfcEmisor, string uuid, byte[] cerFile, byte[] keyFile, string passwordKey);

        [DispId(52)]
        [ComVisible(true)]
        bool P99CancelarDocumento(string rfcEmisor, string uuid, string rutaCer, string rutaKey, string passwordKey);

        #endregion

        #region Guardar los archivos

        /// <summary>
        /// Takes a destination path and returns a bool status.
        /// </summary>
        [ComVisible(true)]
        [DispId(53)]
        bool GuardarXmlTimbrado(string ruta);

        #endregion

        #region Complemento Detallista

        #region Pagos obligatorios

        /// <summary>
        /// The Detallista members are numbered 01 to 39 in their names, with 38 used twice
        /// (TotalAmount and TotalAllowanceCharge, at DispIds 91 and 92). Late-bound callers go by
        /// the DispIds, not the name numbers. Members 02 through 07 return bool, and the rest
        /// return void.
        /// </summary>
        [DispId(54)]
        [ComVisible(true)]
        void ComplementoDetallista01_Detallista(string documentStatus, string paymentIdentification);

        [ComVisible(true)]
        [DispId(55)]
        bool ComplementoDetallista02_SpecialInstruction(string specialInstructionCode, string textos);

        [DispId(56)]
        [ComVisible(true)]
        bool ComplementoDetallista03_OrderIdentification(string fechaReferencia);

        [DispId(57)]
        [ComVisible(true)]
        bool ComplementoDetallista04_IdentificacionDeOrden_AgregarIdentificacionReferencia(string valor);

        [ComVisible(true)]
        [DispId(58)]
        bool ComplementoDetallista05_InformacionAdicional(string valor, string identiType);

        #endregion

        #region Pagos opcionales

        [DispId(59)]
        [ComVisible(true)]
        bool ComplementoDetallista06_AgregarNotasDeEntrega_Opcional(string fechaDeReferencia);

        [ComVisible(true)]
        [DispId(60)]
        bool ComplementoDetallista07_NotasDeEntrega_AgregarReferencia(string valor);

        [DispId(61)]
        [ComVisible(true)]
        void ComplementoDetallista08_AgregarComprador(string numeroDeLocalizacionGlobal, string nombreContacto);

        [ComVisible(true)]
        [DispId(62)]
        void ComplementoDetallista09_AgregarVendedor_Opcional(string numeroDeLocalizacionGlobal, string valor,
                                                              string tipoIdenti);

        [ComVisible(true)]
        [DispId(63)]
        void ComplementoDetallista10_AgregarEnvioA_Opcional(string numeroDeLocalizacionGlobal);

        [ComVisible(true)]
        [DispId(64)]
        void ComplementoDetallista11_EnvioA_AgregarInformacionEnvio(string valor, string tipOp);

        [DispId(65)]
        [ComVisible(true)]
        void ComplementoDetallista12_InvoiceCreator_Opcional(string numeroDeLocalizacionGlobal);

        [ComVisible(true)]
        [DispId(66)]
        void ComplementoDetallista13_InvoiceCreator_NameAndAddress(string ciudad, string nombre, string codigoPostal,
                                                                   string calle);

        [DispId(67)]
        [ComVisible(true)]
        void ComplementoDetallista14_InvoiceCreator_PartyIdentification(string alternatePartyIdentificationValue,
                                                                         string tipoAlt);

        [ComVisible(true)]
        [DispId(68)]
        void ComplementoDetallista15_Customs(string numeroDeLocalizacionGlobal);

        [ComVisible(true)]
        [DispId(69)]
        void ComplementoDetallista16_Currency(string tipoMoneda, string tasaDeCambio);

        [DispId(70)]
        [ComVisible(true)]
        void ComplementoDetallista17_Currency_CurrencyFunction(string currenci);

        /// <summary>
        /// This bool, and those in members 21, 24, 27, 32, 34 and 38, is passed as a separate flag
        /// beside the value it names.
        /// </summary>
        [ComVisible(true)]
        [DispId(71)]
        void ComplementoDetallista18_PaymentTerms(string spaymentTermsEvent, bool paymentTermsRelationTimeSpecified);

        [DispId(72)]
        [ComVisible(true)]
        void ComplementoDetallista19_PaymentTerms_NetPayment(string periodo, string sTipo);

        [DispId(73)]
        [ComVisible(true)]
        void ComplementoDetallista20_PaymentTerms_DiscountPayment(string porcentaje, string sTipoDescuento);

        [DispId(74)]
        [ComVisible(true)]
        void ComplementoDetallista21_AllowanceCharge(
            string porcentaje, string numeroSecuencia, string stipoCargo, string scargoTipoSolucion,
            string stipoServicioEspecial, bool servicioEspecialEspecificado);

        [ComVisible(true)]
        [DispId(75)]
        void ComplementoDetallista22_LineItem(string number, string tipo);

        [ComVisible(true)]
        [DispId(76)]
        void ComplementoDetallista23_LineItem_AditionalQuantity(string sQuantityType, string textos);

        /// <summary>
        /// Takes eight positional arguments mixing strings and two bool flags, each flag following
        /// the cargo or service value it names, so callers must match the order exactly.
        /// </summary>
        [ComVisible(true)]
        [DispId(77)]
        void ComplementoDetallista24_LineItem_AllowanceCharge(
            string porcentajePorUnidad, string cantidadPorUnidad, string numeroSecuencial, string sAllowanceChargeType,
            string stipoCargoSolucion, bool tipoCargoSolucionEspecificado, string stipoServicioEspecial,
            bool tipoServicioEspecialEspecificado);

        [ComVisible(true)]
        [DispId(78)]
        void ComplementoDetallista25_LineItem_AlternateTradeItemIdentification(string textos, string stipoIdenteificacion);

        [ComVisible(true)]
        [DispId(79)]
        void ComplementoDetallista26_LineItem_Customs(string stipoIdentificacion, string partyIdentificacionValue,
                                                      string numeroDeLocalizacionGlobal, string nombre,
                                                      string fechaReferencia);

        [ComVisible(true)]
        [DispId(80)]
        void ComplementoDetallista27_LineItem_ExtendedAttributes(string fechaProduccion,
                                                                  bool fechaProduccionEspecificada, string valor);

        [ComVisible(true)]
        [DispId(81)]
        void ComplementoDetallista28_LineItem_InvoicedQuantity(string invoicedQuantityText,
                                                                string invoicedQuantityUniteOfMeasure);

        [ComVisible(true)]
        [DispId(82)]
        void ComplementoDetallista29_LineItem_LogisticUnits(string serialShippingContainerCode,
                                                             string sserialShippingContainerCodeType);

        [ComVisible(true)]
        [DispId(83)]
        void ComplementoDetallista30_LineItem_PalletInformation(string descripcion, string cantidad, string sTipo);

        [ComVisible(true)]
        [DispId(84)]
        void ComplementoDetallista31_LineItem_TotalLineAmount(string grossAmount, string netAmount);

        [ComVisible(true)]
        [DispId(85)]
        void ComplementoDetallista32_LineItem_TradeItemDescriptionInformation(string slanguage,
                                                                               bool languageEspecified,
                                                                               string longText);

        [ComVisible(true)]
        [DispId(86)]
        void ComplementoDetallista33_LineItem_TradeItemIdentification(string gtin);

        [ComVisible(true)]
        [DispId(87)]
        void ComplementoDetallista34_LineItem_TradeItemTaxInformation(string referenceNumber, string staxCategoria,
                                                                       bool taxCategorySpecified,
                                                                       string staxTypeDescription, string taxAmount,
                                                                       string taxPercentage);

        [ComVisible(true)]
        [DispId(88)]
        void ComplementoDetallista35_LineItem_AdditionalInformation(string valorEspecificacionReferencia,
                                                                     string stipoIdentificacionReferencia);

        [ComVisible(true)]
        [DispId(89)]
        void ComplementoDetallista36_LineItem_GrossPrice(string grossPriceAmount);

        [ComVisible(true)]
        [DispId(90)]
        void ComplementoDetallista37_LineItem_NetPrice(string netPriceAmount);

        [ComVisible(true)]
        [DispId(91)]
        void ComplementoDetallista38_TotalAmount(string cantidad);

        [ComVisible(true)]
        [DispId(92)]
        void ComplementoDetallista38_TotalAllowanceCharge(string sChargeType, string amount, bool amountSpecified,
                                                           string sServicesType, bool serviceTypeSpecified);

        [ComVisible(true)]
        [DispId(93)]
        void ComplementoDetallista39_Cerrar();

        #endregion

        #endregion

        #region Consultar CBB SAT

        /// <summary>
        /// This method and the seven get-only Tfd properties after it (DispIds 95 to 101) are the
        /// last members declared, so their vtable slots come after every earlier member, not beside
        /// the properties at the top.
        /// </summary>
        [DispId(94)]
        [ComVisible(true)]
        bool GuardarCbb(string ruta);

        [ComVisible(true)]
        [DispId(95)]
        string TfdCadenaSat { get; }

        [DispId(96)]
        [ComVisible(true)]
        string TfdFechaTimbrado { get; }

        [DispId(97)]
        [ComVisible(true)]
        string TfdNoCertificadoEmisor { get; }

        [DispId(98)]
        [ComVisible(true)]
        string TfdNoCertificadoSat { get; }

        [DispId(99)]
        [ComVisible(true)]
        string TfdSelloCfd { get; }

        [ComVisible(true)]
        [DispId(100)]
        string TfdSelloSat { get; }

        [ComVisible(true)]
        [DispId(101)]
        string TfdUuid { get; }

        #endregion
    }
}
