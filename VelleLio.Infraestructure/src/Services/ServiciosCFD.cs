/*
 * Turns a long flat list of invoice fields into a Comprobante and passes it to a document handler
 * for saving. It can also read back a stored voucher's XML and run a paper-voucher validation.
 * Both constructors resolve a SqlTransaction from a session name. That transaction is the state
 * the methods share: Guardar hands it to Eliminar and to GuardarCFD, so the duplicate removal and
 * the new save run under the caller's session. Guardar works in a fixed order: duplicate check,
 * construction, parties, taxes, local-tax complement, concepts, a DatosExternos settings bag, then
 * the save.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using VelleLio.Base.Data;
using VelleLio.Base.Excepciones;
using VelleLio.Base.Utils;
using VelleLio.Base.View;
using VelleLio.CFD;
using VelleLio.CFD.Core;
using VelleLio.CFD.Core.Complementos;
using VelleLio.CFD.Documentos;
using VelleLio.CFD.Handlers;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Core.DataInterfaces;
using VelleLio.Infraestructure.Data;
using Spring.Context.Support;

#endregion

namespace VelleLio.Infraestructure.Services
{
    #region Servicios

    public partial class ServiciosCFD : IServiciosCFD
    {
        #region Variables/Propiedades/Constructores/Métodos Auxiliares

        /// <summary>
        /// Fixed at construction because the field is readonly. Every delete and save that Guardar
        /// issues goes through this one transaction.
        /// </summary>
        private readonly System.Data.SqlClient.SqlTransaction _sqlTrans;
        private CFDDAO _cfdDAO;
        /// <summary>
        /// Only the three-argument constructor sets this field; the two-argument overload leaves it
        /// null.
        /// </summary>
        private IAddendaDAO _DAOAddenda;        
        private SessionManager sm = new SessionManager();

        /// <summary>
        /// Constructor de los servicios. la variable sesion es para recuperar la sesion actual de otro OBJETO
        /// </summary>
        public ServiciosCFD(string sesion, CFDDAO _CFDDAO, IAddendaDAO daoAddenda)
        {
            // The session name is resolved through the NHibernateHelper singleton, so the same
            // name used by another object yields that object's current transaction.
            _sqlTrans = NHibernateHelper.Instance.GetCurrentTransaction(sesion);
            _cfdDAO = _CFDDAO;
            _DAOAddenda = daoAddenda;
        }


        /// <summary>
        /// Constructor de los servicios. la variable sesion es para recuperar la sesion actual de otro OBJETO
        /// </summary>
        public ServiciosCFD(string sesion, CFDDAO _CFDDAO)
        {
            // Same lookup as the other constructor. The addenda DAO is not assigned here.
            _sqlTrans = NHibernateHelper.Instance.GetCurrentTransaction(sesion);
            _cfdDAO = _CFDDAO;
        }
        #endregion

        #region Interface Implementation IServiciosCFD

        /// <summary>
        /// Builds and saves one voucher. The tax and concept lists carry their values as positional
        /// string arrays, so the element order the caller uses must match the indexes read below.
        /// htImpTrasl, htImpRet and htConceptos are iterated without null checks, so callers must
        /// pass lists, which may be empty. The optional local-tax lists are null-checked. A
        /// duplicate in the database either aborts the call or, for CFD with permiteActualizar, is
        /// deleted before the new voucher is saved.
        /// </summary>
        public void Guardar
            (
                String strFolio,
                DateTime dtFecha,
                Int64 iNoAprobacion,
                Int32 iAnoAprobacion,
                string strFormaDePago,
                decimal dSubtotal,
                decimal dTotal,
                Int32 iTipoComprobante,
                Int64 iIdDoc,
                string strSerie,
                string strCondPago,
                decimal dDescuento,
                string strMotDscto,
                string strMetodoDePago,
                string strEmiRfc,
                string strEmiNombre,
                string strEmiCalle,
                string strEmiMunicipio,
                string strEmiEstado,
                string strEmiPais,
                String iEmiCodigoPostal, String strEmiNoExterior, String strEmiNoInterior,
                string strEmiColonia,
                string strEmiLocalidad,
                String strEmiReferencia,
                Boolean bMismoDomicilioExpedicion,
                string strExpPais,
                string strExpCalle,
                string strExpNoExterior,
                string strExpNoInterior,
                string strExpColonia,
                String iExpCodigoPostal,
                string strExpMunicipio,
                string strExpEstado,
                string strExpLocalidad,
                String strExpReferencia,
                string strRecRfc,
                string strRecPais,
                string strRecNombre,
                string strRecCalle,
                string strRecNoExterior, String strRecNoInterior,
                string strRecColonia,
                String iRecCodigoPostal,
                string strRecMunicipio,
                string strRecEstado,
                String strRecLocalidad,
                String strRecReferencia,
                string strRutaCertificado,
                string strRutaLlave,
                string strContrasenaLlave,
                List<string[]> htImpTrasl,
                List<string[]> htImpRet,
                List<string[]> htConceptos,
                string strRutaRpx,
                string strRutaAlmacen,
                string strXMLAddenda,
                string strLogotipoRpx,
                Boolean bValidarCSD,
                string rutaPAC,
                string usuarioPAC,
                string passwordPAC,
                Int64 iComp = 0,
                string tipoCambio = "",
                string moneda = "",
                EnumTipoComprobanteEmitir tipoComprobanteEmitir = EnumTipoComprobanteEmitir.CFD,
                Int32 tipoAddenda = 0,
                Int32 idEmpresa = 0,
                Boolean esInterfaz = false,
                string razones = "",
                string etiquetaIVA = "",
                string etiquetaISR = "",
                string etiquetaIVARetenido = "",
                string etiquetaIEPS = "",
                string razonCliente = "",
                string[] etiquetasExtras = null,
                Boolean esVistaPrevia = false,
                string observacionesCancelacion = "",
                string strXMLComplemento = "",
                Int32 tipoComplemento = 0,
                IList<string> regimenesFiscales = null,
                Int32 numeroRegistrosPagina = 0,
                string etiquetaRetencionLocal = "",
                List<string[]> impRetLocal = null,
                string nombreImpuestoRetencionLocal = "",
                List<string[]> htImpLoc = null,
                string nombreImpuestoTrasladadoLocal = "",
                string regimenFiscal = "",
                string numeroCuenta = "",
                string horaVistaPrevia = "",
                Boolean permiteActualizar = false,
                Boolean imprimir24Horas = false,
                DateTime? fechaCancelacion = null,
                string etiquetaILT = "",
                Boolean noGenerarPDF = false,
            
            
                Boolean bEsAmortizacion = false,
                Int32 idSucursal = 0,
                decimal montoFolioFiscalOriginal = 0,
                DateTime? fechaFolioFiscalOriginal = null,
                string folioFiscalOriginal = "",
                string retencionDevolucionArticulo = "",
                string strFormatoCantidad = "",
                decimal totalSincargos = 0,

                Hashtable datoscartaporte = null,
                Hashtable textosSubtotales = null,
                Boolean mostrarRetencionDevolucionArticulo = false
            
            )
        {    
            // Running sum of each concept's amount (element 3), accumulated in the concept loop.
            decimal dCantTotal = 0;
            CFD.Core.Comprobante comp = null;
            // iComp defaults to 0 and is passed as the voucher id criterion to ConsultarCFD
            // together with the RFC, folio, approval data, series, Vigente status and ingreso
            // type.
            long iIdComp = iComp;

            //Buscamos el comprobante en la Base de Datos
            comp = ConsultarCFD(strEmiRfc, strFolio, iNoAprobacion, strSerie, iAnoAprobacion, EstatusDoc.Vigente, TipoComprobante.ingreso, iIdComp);

            // The Spring application context supplies the postal-code service by object name. Its
            // country lookup later decides whether a TextoCP value is sent to the handler.
            Spring.Context.IApplicationContext ctx = ContextRegistry.GetContext();

            IServiciosCodigoPostal codigoPostal = (IServiciosCodigoPostal)ctx.GetObject("ServiciosCodigoPostal");
            // The country is looked up by the receiver's country name. A null result only means
            // TextoCP is not added further down.
            Pais pais = codigoPostal.ObtenerPaisPorNombre(strRecPais);

            // A match counts as a duplicate only when no fechaCancelacion is supplied. With a
            // cancellation date, the existing record is left alone and the new voucher is still
            // built and saved.
            if (comp != null)
            {
                if (!fechaCancelacion.HasValue)
                {
                    switch (tipoComprobanteEmitir)
                    {
                        case EnumTipoComprobanteEmitir.CFD:
                            // For CFD, permiteActualizar chooses between rejecting the duplicate
                            // and deleting the stored one first. A CFDI duplicate is rejected in
                            // every case, whatever permiteActualizar says.
                            if (!permiteActualizar)
                            {
                                throw new VelleLioException("El CFD ya se registró anteriormente.");
                            }
                            else
                            {
                                // The stored voucher is removed through the shared _sqlTrans, so
                                // the deletion runs under the same transaction as the GuardarCFD
                                // call at the end.
                                this.Eliminar(comp.Id, "", "", true, _sqlTrans);
                            }
                            break;
                        case EnumTipoComprobanteEmitir.CFDI:
                            throw new VelleLioException("El CFDI ya se registró anteriormente.");
                    }
                }
            }
                

            //Ahora guardar el comprobante con todos los datos que se obtuvieron de los parámetros
            DateTime dtFecha2 = dtFecha;            
            Comprobante comprobante = null;

            // CFD and CFDI use different Comprobante constructors. CFD receives the approval
            // number and year, and CFDI receives the exchange rate and currency strings instead.
            switch (tipoComprobanteEmitir)
            {
                case EnumTipoComprobanteEmitir.CFD:

                    string valorNum = regimenFiscal;
                    string numeroCuen = numeroCuenta;
                    // On the CFD path this value is always 60 and localidadEmisor is always empty,
                    // whatever the caller passed.
                    int prcentajeRetImp = 60;
                    string localidadEmisor = "";

                    // iTipoComprobante goes in twice, once cast to the TipoComprobante enum and
                    // once as the raw integer.
                    comprobante = new Comprobante(
                        strFolio,
                        dtFecha2,
                        iNoAprobacion,
                        iAnoAprobacion,
                        strFormaDePago,
                        dSubtotal,
                        dTotal,
                        (TipoComprobante)iTipoComprobante,
                        iIdDoc,
                        strSerie,
                        strCondPago,
                        dDescuento,
                        strMotDscto,
                        strMetodoDePago,
                        iTipoComprobante,
                        idEmpresa,
                        prcentajeRetImp,
                        valorNum,
                        numeroCuen,
                        idSucursal,
                        localidadEmisor
                        );
                    break;
                case EnumTipoComprobanteEmitir.CFDI:
                    string valNum = regimenFiscal;
                    string numCuen = numeroCuenta;
                    int idEmp = idEmpresa;
                    int idSuc = idSucursal;

                    // tipoCambio and moneda are passed as the caller's strings, which default to
                    // empty, with no parsing.
                    comprobante = new Comprobante(
                         strFolio,
                        dtFecha,
                        strFormaDePago,
                        dSubtotal,
                        dTotal,
                        (TipoComprobante)iTipoComprobante,
                        iIdDoc,
                        strSerie,
                        strCondPago,
                        dDescuento,
                        strMotDscto,
                        strMetodoDePago,
                        iTipoComprobante,
                        tipoCambio, 
                        moneda,
                        valNum,
                        numCuen,
                        idEmp,
                        idSuc
                        );
                    break;
            }

            // The original-fiscal-folio fields are set after construction for both kinds. When the
            // caller omits them, they keep the defaults 0, null and empty.
            comprobante.MontoFolioFiscalOriginal = montoFolioFiscalOriginal;
            comprobante.FechaFolioFiscalOriginal = fechaFolioFiscalOriginal;
            comprobante.FolioFiscalOriginal = folioFiscalOriginal;

            // Most emitter fields pass through DCI, but the postal code and the exterior and
            // interior numbers go in raw. Calling ToString() on a null postal-code string throws
            // NullReferenceException.
            comprobante.AgregarEmisor(DCI(strEmiRfc), DCI(strEmiNombre), DCI(strEmiCalle),
                DCI(strEmiMunicipio), DCI(strEmiEstado), DCI(strEmiPais), iEmiCodigoPostal.ToString(),
                strEmiNoExterior, strEmiNoInterior, DCI(strEmiColonia),
                DCI(strEmiLocalidad), DCI(strEmiReferencia), bMismoDomicilioExpedicion);

            // The expedition address is added only when it differs from the emitter's. Otherwise
            // bMismoDomicilioExpedicion, already passed to AgregarEmisor, carries that fact.
            if (!bMismoDomicilioExpedicion)
                comprobante.AgregarExpedicion(DCI(strExpPais), DCI(strExpCalle), DCI(strExpNoExterior),
                    DCI(strExpNoInterior), DCI(strExpColonia), iExpCodigoPostal.ToString(), DCI(strExpMunicipio),
                    DCI(strExpEstado), DCI(strExpLocalidad), DCI(strExpReferencia));

            // Unlike the emitter, every receiver field, postal code included, goes through DCI.
            comprobante.AgregarReceptor(DCI(strRecRfc), DCI(strRecPais), DCI(strRecNombre), DCI(strRecCalle),
                DCI(strRecNoExterior), DCI(strRecNoInterior), DCI(strRecColonia), DCI(iRecCodigoPostal.ToString()),
                DCI(strRecMunicipio), DCI(strRecEstado), DCI(strRecLocalidad), DCI(strRecReferencia));
                    
            // Each transferred-tax row is [0] tax name, [1] amount, [2] rate. Empty amount or rate
            // text becomes 0, and other text goes to Decimal.Parse under the current culture. Only
            // the exact, case-sensitive names "IVA" and "IEPS" are added, and other names are
            // skipped. Example: {"IVA","16.00","0.16"} calls AgregarImpuestoTraslado(IVA, 16.00,
            // 0.16).
            foreach (string[] item in htImpTrasl)
            {
                string tipoImpuesto = item.GetValue(0).ToString();
                decimal dImporte = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(1).ToString()) ? "0" : item.GetValue(1).ToString());
                decimal dTasa = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(2).ToString()) ? "0" : item.GetValue(2).ToString());

                if (tipoImpuesto.Equals("IVA"))
                    comprobante.AgregarImpuestoTraslado(TipoImpuestoTraslado.IVA, dImporte, dTasa);
                else if (tipoImpuesto.Equals("IEPS"))
                    comprobante.AgregarImpuestoTraslado(TipoImpuestoTraslado.IEPS, dImporte, dTasa);
            
            }

            // Local retentions with an amount of 0 or less are skipped. Any positive row forces
            // tipoComplemento to 2, overriding the value the caller passed. Example:
            // {"x","12.50","0.02"} adds 12.50 at 0.02.
            if (impRetLocal != null)
            {
                foreach (string[] item in impRetLocal)
                {
                    decimal dImporte = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(1).ToString()) ? "0" : item.GetValue(1).ToString());
                    decimal dTasa = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(2).ToString()) ? "0" : item.GetValue(2).ToString());

                    if (dImporte > 0)
                    {
                        comprobante.AgregarImpuestoRetencionLocal(
                            dImporte,
                            dTasa
                            );
                        tipoComplemento = 2;
                    }
                }

            }

            // Same rule as the local retentions: each positive transferred-local row is added and
            // switches tipoComplemento to 2.
            if (htImpLoc != null)
            {
                foreach (string[] item in htImpLoc)
                {
                    decimal dImporte = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(1).ToString()) ? "0" : item.GetValue(1).ToString());
                    decimal dTasa = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(2).ToString()) ? "0" : item.GetValue(2).ToString());

                    if (dImporte > 0)
                    {
                        comprobante.AgregarImpuestoTrasladoLocal(
                            dImporte,
                            dTasa
                            );
                        tipoComplemento = 2;
                    }
                }
            }
               

            // Also entered when the caller passes 2 without any local rows. Either way, the
            // generated XML replaces any strXMLComplemento the caller supplied.
            if (tipoComplemento == 2)
            {
                // Nuevo Complemento Impuestos Locales
                ImpuestosLocales impLocales = new ImpuestosLocales();
                // The totals are read from comprobante.Impuesto after the Agregar…Local calls and
                // are formatted to two decimals under the current culture, so 12.5 becomes
                // "12.50".
                impLocales.TotaldeRetenciones = comprobante.Impuesto.ImporteRetenidoLocal.ToString("0.00");
                impLocales.TotaldeTraslados = comprobante.Impuesto.ImporteTrasladoLocal.ToString("0.00");
                impLocales.Version = "1.0";
                // Unlike the loop above, this copies every row, including rows with a zero amount,
                // and uses the row text unparsed. Each row therefore needs at least four elements,
                // with [3] as the local tax name.
                if (impRetLocal != null && impRetLocal.Count > 0)
                {
                    impLocales.RetencionesLocales = new List<RetencionesLocales>();
                    foreach (string[] item in impRetLocal)
                    {
                        impLocales.RetencionesLocales.Add(new RetencionesLocales()
                        {
                            Importe = (item[1]),
                            TasadeRetencion = (item[2]),
                            ImpLocRetenido = (item[3])
                        });
                    }
                }

                if (htImpLoc != null)
                {
                    // However many rows arrive, a single transfer entry is written. It uses the
                    // formatted local-transfer total, the TasaImpTrasLoc rate and
                    // nombreImpuestoTrasladadoLocal as the name.
                    if (htImpLoc.Count > 0)
                    {
                        impLocales.TrasladosLocales = new List<TrasladosLocales>();
                        impLocales.TrasladosLocales.Add(new TrasladosLocales()
                        {
                            Importe = impLocales.TotaldeTraslados,
                            TasaDeTraslado = comprobante.Impuesto.TasaImpTrasLoc.ToString("0.00"),
                            ImpLocTrasladado = nombreImpuestoTrasladadoLocal
                        });
                    }
                }

                // The Replace calls match only tags written exactly as shown, with no attributes.
                // Elements that carry attributes keep their tags, so the result depends on the
                // prefix and form the serializer emits.
                strXMLComplemento = impLocales.SerializeObject();
                strXMLComplemento = strXMLComplemento.Replace("<implocal:RetencionesLocales>", "").Replace("</implocal:RetencionesLocales>", "").Replace("<implocal:TrasladosLocales>", "").Replace("</implocal:TrasladosLocales>", "");
            }

            //impret               
            foreach (string[] item in htImpRet)
            {
                // Retention rows are [0] tax name and [1] amount, with no rate read. Only "IVA"
                // and "ISR" are added.
                string tipoImpuesto = item.GetValue(0).ToString();
                decimal dImporte = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(1).ToString()) ? "0" : item.GetValue(1).ToString());

                if (tipoImpuesto.Equals("IVA"))
                    comprobante.AgregarImpuestoRetencion(TipoImpuestoRetencion.IVA, dImporte);
                else if (tipoImpuesto.Equals("ISR"))
                    comprobante.AgregarImpuestoRetencion(TipoImpuestoRetencion.ISR, dImporte);
            }

            //conceptos  
            foreach (string[] item in htConceptos)
            {
                // Concept row layout: [0] quantity, [1] description, [2] unit price, [3] amount,
                // [4] IEPS text, [5] IVA text, [6] product id, [7] customs id, [8] customs date,
                // [9] customs document number, [10] property account. Elements 0 to 10 are read
                // unconditionally, so every row needs at least 11. Elements [11] to [16] are
                // optional.
                decimal dCantidad = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(0).ToString()) ? "0" : item.GetValue(0).ToString());
                string strDescripcion = (item.GetValue(1).ToString());
                string strUnidad = "";
                string strClaveUniSAT = "";
                string strClaveProdServ = "";
                string strCodigoSAT = "";
                decimal dPrecioUnitario = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(2).ToString()) ? "0" : item.GetValue(2).ToString());
                decimal dSubtotalImporte = Decimal.Parse(String.IsNullOrEmpty(item.GetValue(3).ToString()) ? "0" : item.GetValue(3).ToString());
                dCantTotal = dCantTotal + dSubtotalImporte;

                string strIEPS = item.GetValue(4).ToString();
                string strIVA = item.GetValue(5).ToString();
                String strSecProd = string.Empty;
                // An empty product id becomes 0, which AgregarConcepto receives as an empty id
                // string.
                Int32 idServProd = Int32.Parse(String.IsNullOrEmpty(item.GetValue(6).ToString()) ? "0" : item.GetValue(6).ToString());
                bool esCuentaPredial = false;
                // Each optional element is read only when the row is long enough. A 14-element row
                // sets the property flag, the SAT unit key and the product/service key, but leaves
                // the SAT code, unit and sequence empty. Boolean.Parse accepts "True" or "False"
                // in any case, and other text throws.
                if (item.Length >= 12)
                    esCuentaPredial = Boolean.Parse(item.GetValue(11).ToString() == "" ? "False" : item.GetValue(11).ToString());

                if (item.Length >= 13)                    
                    strClaveUniSAT = item.GetValue(12).ToString();
                if (item.Length >= 14)
                    strClaveProdServ = item.GetValue(13).ToString();
                if (item.Length >= 15)
                    strCodigoSAT = item.GetValue(14).ToString();


                if (item.Length >= 16)
                    strUnidad = item.GetValue(15).ToString();
                if (item.Length >= 17)
                    strSecProd = item.GetValue(16).ToString();
                
                
                string strCodigoIdent = (item.GetValue(7).ToString());
                DateTime? dtFechaCta = null;
                // A null or empty element skips the date; any other text goes to Convert.ToDateTime.
                if (item.GetValue(8) != null && !String.IsNullOrEmpty(item.GetValue(8).ToString()))
                    dtFechaCta = Convert.ToDateTime(item.GetValue(8).ToString());
                string intNumPedimento = (item.GetValue(9).ToString());

                // Property-account concepts drop their IVA text, so SubTotalQueGravaIva comes out
                // as 0 for them.
                if (esCuentaPredial)
                    strIVA = "";

                // The product id is the concept's identification number, the SAT keys and the product's sequence its
                // classification fields; the IEPS text is its IEPS type and a line with IVA has its amount as the IVA base.
                Concepto nuevoConcepto = comprobante.AgregarConcepto(dCantidad, DCI(strDescripcion), dPrecioUnitario, dSubtotalImporte, strUnidad,
                    idServProd == 0 ? "" : idServProd.ToString(), campoUno: strClaveUniSAT, campoDos: strClaveProdServ, campoTres: strCodigoSAT, campoCuatro: strSecProd);
                nuevoConcepto.TipoIeps = strIEPS;
                // Example: an amount of 100 with IVA text "16" gives 100; the same amount with
                // empty IVA text gives 0.
                nuevoConcepto.SubTotalQueGravaIva = String.IsNullOrEmpty(strIVA) ? 0 : dSubtotalImporte;
                string strCuentaPredial = item.GetValue(10).ToString();

                // Customs data is added when any one of the identifier, date or document number is
                // present. Missing parts are passed empty or null.
                bool bExisteInformacionAduanera = !String.IsNullOrEmpty(strCodigoIdent)
                    || dtFechaCta.HasValue
                    || !String.IsNullOrEmpty(intNumPedimento);
                if (bExisteInformacionAduanera)
                    nuevoConcepto.AgregarInformacionAduanera(
                        DCI(strCodigoIdent),
                        dtFechaCta,
                        intNumPedimento,
                        idServProd
                        );

                // Presence is judged on the DCI result rather than on the raw text of element 10.
                bool bExisteCuentaPredial = !String.IsNullOrEmpty(DCI(strCuentaPredial));
                if (bExisteCuentaPredial)
                    nuevoConcepto.AgregarCuentaPredial(
                        DCI(strCuentaPredial),
                        idServProd
                        );
            }

            // Named settings consumed by the handler's GuardarCFD alongside the Comprobante. Keys
            // are fixed strings, and several values may be null or empty as passed by the caller.
            DatosExternos datosExternos = new DatosExternos();

            if (pais != null)
                datosExternos.Add("TextoCP", pais.AbreviacionCP);

            // The pattern uses HH, the 24-hour clock, and is added only when imprimir24Horas is
            // set.
            if (imprimir24Horas)
                datosExternos.Add("FormatoFecha", "yyyy-MM-ddTHH:mm:ss");

            #region Textos subtotales
            // The caller's subtotal texts go in under their own keys, before the fixed keys that
            // follow.
            if (textosSubtotales != null)
                foreach (DictionaryEntry item in textosSubtotales)
                    datosExternos.Add(item.Key, item.Value);
            #endregion

            #region DevolucionArticulo
            datosExternos.Add("RetencionDevolucionArticulo", retencionDevolucionArticulo);
            datosExternos.Add("MostrarRetencionDevolucionArticulo", mostrarRetencionDevolucionArticulo);
            #endregion

            // The whole transferred-tax list goes in under this key, IVA rows included, not only
            // IEPS rows.
            datosExternos.Add("ImpuestosIEPS", htImpTrasl);

            datosExternos.Add("NoGenerarPDF", noGenerarPDF);

            datosExternos.Add("totalSinCargos", totalSincargos);


            #region Datos CP
            datosExternos.Add("DatosCartaPorte", datoscartaporte);
            #endregion

            #region Datos de Complementos, Addenda y bloques
            datosExternos.Add("FormatoCantidad", strFormatoCantidad);

            datosExternos.Add("numeroRegistrosPagina", numeroRegistrosPagina);
            datosExternos.Add("EtiquetasExtras", etiquetasExtras);

            //Inicio Complemento-Amortizacion
            datosExternos.Add("EsAmortizacion", bEsAmortizacion);
            //Fin Complemento-Amortizacion

            datosExternos.Add("Addenda", strXMLAddenda);

            //impuestos locales nuevo complemento
            datosExternos.Add("nombreImpuestoRetencionLocal", nombreImpuestoRetencionLocal);
            datosExternos.Add("nombreImpuestoTrasladoLocal", nombreImpuestoTrasladadoLocal);
            datosExternos.Add("etiquetaRetencionLocal", etiquetaRetencionLocal);
            datosExternos.Add("etiquetaTrasladoLocal", etiquetaILT);

            //Bloque Complemento
            datosExternos.Add("Complemento", strXMLComplemento);
            // Holds the value after the local-tax loops, so it is 2 whenever a positive local row
            // appeared. In that case "Complemento" carries the generated XML.
            datosExternos.Add("TipoComplemento", tipoComplemento);

            //Datos para armar el PDF en bloque
            datosExternos.Add("RutaCertificado", strRutaCertificado);
            #endregion

            datosExternos.Add("esVistaPrevia", esVistaPrevia);

            // The preview hour is sent only for previews; "esVistaPrevia" itself is always sent.
            if (esVistaPrevia)
            {
                datosExternos.Add("horaVistaPrevia", horaVistaPrevia);
            }

            datosExternos.Add("RegimenesFiscales", regimenesFiscales);

            datosExternos.Add("RutaLlavePrivada", strRutaLlave);
            datosExternos.Add("ContrasenaLlavePrivada", strContrasenaLlave);

            datosExternos.Add("RutaRpx", strRutaRpx);
            datosExternos.Add("RutaAlmacen", strRutaAlmacen);
            datosExternos.Add("RutaLogotipoRpx", strLogotipoRpx);

            datosExternos.Add("ValidarCSD", bValidarCSD);
            datosExternos.Add("usuarioPAC", usuarioPAC);
            datosExternos.Add("passwordPAC", passwordPAC);
            datosExternos.Add("TipoAddenda", tipoAddenda);
            datosExternos.Add("EsInterfaz", esInterfaz);


            // Split turns "a,b" into ["a","b"], and the default empty string into a one-element
            // array holding "". A null razones throws.
            datosExternos.Add("Razones", razones.Split(','));

            datosExternos.Add("PAC", rutaPAC);
            datosExternos.Add("Razon", razonCliente);
            // The label keys exist only when etiquetaIVA is not exactly "". Once they are added,
            // the ISR, retained-IVA and IEPS labels go in even if they are empty.
            if (etiquetaIVA != "")
            {
                datosExternos.Add("usarEtiquetas", true);
                datosExternos.Add("EtiquetaIVA", etiquetaIVA);
                datosExternos.Add("EtiquetaISR", etiquetaISR);

                datosExternos.Add("EtiquetaIVARetenido", etiquetaIVARetenido);
                datosExternos.Add("EtiquetaIEPS", etiquetaIEPS);
            }

            // The handler is selected by the same voucher type number that was cast to
            // TipoComprobante above.
            DocumentoConfig provider = DocumentoConfig.ObtenerDocumento((Int32)iTipoComprobante);
            DocumentoBase docPadre = provider.CrearInstancia();
            try
            {
                // Both kinds reach the same GuardarCFD call with the same transaction and
                // settings; only the way comprobante was built differs.
                if (tipoComprobanteEmitir == EnumTipoComprobanteEmitir.CFD)
                    docPadre.GuardarCFD(_sqlTrans, datosExternos, comprobante);
                else if (tipoComprobanteEmitir == EnumTipoComprobanteEmitir.CFDI)
                    docPadre.GuardarCFD(_sqlTrans, datosExternos, comprobante);
            }
            catch (CFDException ex)
            {
                // A CFDException reaches the caller with its message and NumeroError kept. Other
                // exception types propagate unchanged.
                throw new CFDException(ex.Message, ex.NumeroError);
            }
        }

        /// <summary>
        /// Returns the stored XML of the one Vigente voucher tied to the document id, with the
        /// root's default namespace text removed.
        /// </summary>
        public string ConsultarXML(Int64 iIdDocto)
        {
            Int32 iNumComps;
            Int64 iIdDoc = iIdDocto;
            EstatusDoc estatus = EstatusDoc.Vigente;

            // Only the status, the document id and the true flag are specific to this lookup;
            // every other argument is a fixed literal.
            IList<Comprobante> coll =
                this.ObtenerComprobantes("-1", "", null, null, 0, "", 0, "", "", "", "", true, estatus,
                        0, 0, 0,
                        0, 0, iIdDoc,
                        0, false, 0);

            iNumComps = coll.Count;
            Comprobante comprobanteCNT = null;
            // The condition is true only for a count of exactly 1. No match and several matches
            // throw the same exception.
            if ((iNumComps > 0) && (iNumComps <= 1))
            {
                comprobanteCNT = coll[0];
            }
            else
            {
                throw new VelleLioException("Ha ocurrido un error al consultar el CFD para el Documento.");
            }
            string strXML = comprobanteCNT.ArchivoXML;

            XmlDocument doc = new XmlDocument();
            doc = Tools.StringToXMLParse(comprobanteCNT.ArchivoXML);
            // If parsing yields no root element, the raw ArchivoXML stored above is returned
            // unchanged. Otherwise the root's namespace URI is removed as plain text from the
            // whole outer XML. For example, xmlns="uri" becomes xmlns="", and any other occurrence
            // of that text disappears too.
            if (doc.DocumentElement != null) 
                if (!string.IsNullOrEmpty(doc.DocumentElement.NamespaceURI))
                    strXML = doc.DocumentElement.OuterXml.Replace(doc.DocumentElement.NamespaceURI, "");
                else
                    strXML = doc.DocumentElement.OuterXml;
            doc = null;

            return strXML;
        }

        /// <summary>
        /// Obtiene el comprobante en base al rfc del emisor, folio, serie y otros criterios. 
        /// </summary>
        /// <param name="rfcEmisor">COnjunto de letras que representan el RFC del Emisor</param>
        /// <param name="serie">La serie del comprobante</param>
        /// <param name="noAprobacion">Otorgado por el SAT a los contribuyentes con las faculatdes requeridas para emitir CFD’s.</param>
        /// <param name="anioAprobacion">Otorgado por el SAT a los contribuyentes con las faculatdes requeridas para emitir CFD’s. Indica el año aprobacion</param>
        /// <param name="folio">Folio Fiscal, deacuerdo al SAT distintitos emisores emitir números de folio o series iguales</param>
        /// <param name="fechaEmision">Fecha de emision del comprobante</param>
        /// <param name="noCertificado">Número del certificado del comprobante</param>
        /// <returns>El mensaje de error de la validación</returns>
        public string CFDValidarPapel(string rfcEmisor, string serie, long folio, string noAprobacion, int anioAprobacion, DateTime fechaEmision, string noCertificado)
        {
            // Passed as an out argument to ValidarComprobantePapel, which supplies the value
            // returned.
            string strError = "";
            // Paper validation always uses the handler for document type 1, whatever the voucher
            // being checked.
            DocumentoConfig provider = DocumentoConfig.ObtenerDocumento(1);
            DocumentoBase docPadre = provider.CrearInstancia();
            // noCertificado must be numeric; Convert.ToDecimal throws on letters. A SAT certificate number has
            // 20 digits, more than an Int64 holds.
            decimal lCertificado = Convert.ToDecimal(noCertificado);
            DatosExternos datosExternos = new DatosExternos();

            // The credentials come from appSettings. A missing key makes AppSettings return null,
            // and that null is what gets added.
            datosExternos.Add("Usuario", System.Configuration.ConfigurationManager.AppSettings["CFD.ValidacionPapel.Usuario"]);
            datosExternos.Add("Contrasena", System.Configuration.ConfigurationManager.AppSettings["CFD.ValidacionPapel.Contrasena"]);

            datosExternos.Add("RfcEmisor", rfcEmisor);
            datosExternos.Add("Serie", serie);
            datosExternos.Add("Folio", folio);
            datosExternos.Add("NumeroAprobacion", noAprobacion);
            datosExternos.Add("AnioAprobacion", anioAprobacion);
            datosExternos.Add("FechaEmision", fechaEmision);
            // The format pads to 20 digits, so 123 becomes "00000000000000000123". A fractional
            // part is rounded away because the pattern has no decimal point.
            datosExternos.Add("NumeroCertificado", lCertificado.ToString("0000000000000000000#"));

            // The handler's message is returned exactly as written into strError.
            docPadre.ValidarComprobantePapel(datosExternos, out strError);
            return strError;
        }

        #endregion
    }

    #endregion
}
