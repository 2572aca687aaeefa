/*
 * Holds the data of one fiscal voucher while it is built, validated and written out. A caller
 * first picks a constructor, which checks the required header values and fixes Version and
 * TipoComprobanteEmitir. The caller then fills the issuer, receiver, line items and taxes through
 * the Agregar methods, which create the nested Emisor, Receptor, concept list and Impuesto objects
 * lazily on first use. AgregarExpedicion only takes effect after AgregarEmisor, because it does
 * nothing while the issuer is null and a later AgregarEmisor replaces the issuer. Status, file,
 * flag and original-string properties are plain storage that this class never computes.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using VelleLio.CFD.Core.Addendas;
using VelleLio.CFD.Documentos;

#endregion

namespace VelleLio.CFD.Core
{
    public class Comprobante
    {
        // Estos son campos que están adicionados a la estructura de la Clase.
        #region "Campos"


        /// <summary>
        /// Este campo no está contemplado en el esquema, y se utiliza para uso interno
        /// para mantener la referncia al número de docto. del document que originó la generación del CFD.
        /// </summary>
        private long _id;

        /// <summary>
        /// Backing field for IdEmpresa; both versioned constructors copy idEmpresa into it, so it
        /// stays 0 when that argument is omitted or when the parameterless constructor is used.
        /// </summary>
        private int _idEmrpesa;
        private int _idSucursal;
        /// <summary>
        /// IdDocumento and Id are separate fields: the constructors fill only this one (from
        /// iIdDoc), so Id stays 0 until assigned through its own setter.
        /// </summary>
        private long _idDocumento;
        private int _idTipoDocumento;
        /// <summary>
        /// Set only by the versioned constructors ("2.0", "2.2" or "3.2") or by the Version setter;
        /// the parameterless constructor leaves it null.
        /// </summary>
        private string _version;
        private string _serie;
        /// <summary>
        /// SerieFolio and RfcEmisorSerieFolioEstatus are not derived from Serie, Folio or the
        /// issuer here; they hold whatever their setters receive and are null otherwise.
        /// </summary>
        private string _serieFolio;
        private string _RfcEmisorSerieFolioEstatus;
        private string _folio;
        private DateTime _fecha;

        private string sello;
        /// <summary>
        /// Approval number and year are taken only by the 2.x constructor, which rejects 0 for
        /// either when esquema is 60; the 3.2 constructor leaves both at 0.
        /// </summary>
        private long _noAprobacion;
        private int _anoAprobacion;
        private string _formaDePago;
        private string _noCertificado;
        /// <summary>
        /// Contiene el certificado de sello digital de quien expide el comprobante, es mi clave pública
        /// correspondiente al numero de certificado
        /// </summary>
        private string _certificado;
        private string _condicionesDePago;
        /// <summary>
        /// Subtotal, discount and total are kept exactly as passed; nothing here checks that they
        /// agree, so SubTotal 100, Descuento 10 and Total 200 are stored unchanged.
        /// </summary>
        private decimal _subTotal;
        private decimal _descuento;
        private string _motivoDescuento;
        private decimal _total;
        private string _metodoDePago;
        private TipoComprobante _tipoDeComprobante;
        private Emisor _emisor;
        private Receptor _receptor;
        /// <summary>
        /// Stays null until the first AgregarConcepto call or a Conceptos assignment, so readers of
        /// Conceptos must expect null when no line was added.
        /// </summary>
        private IList<Concepto> _conceptos;
        /// <summary>
        /// Stays null until the first AgregarImpuesto* call or an Impuesto assignment; each of
        /// those methods creates it only if it is still null.
        /// </summary>
        private Impuesto _impuesto;
        /// <summary>
        /// Starts as an empty string so a default-constructed instance reports "" rather than null;
        /// the versioned constructors overwrite it with a value they have already checked is
        /// non-empty.
        /// </summary>
        private string _regimenFiscal = "";
        private string _lugarExpedicion;
        private decimal _montoFolioFiscalOriginal;
        /// <summary>
        /// Nullable so that a missing original date reads as null instead of DateTime.MinValue; no
        /// constructor sets it.
        /// </summary>
        private DateTime? _fechaFolioFiscalOriginal;
        private string _folioFiscalOriginal;
        private string _uUID;
        /// <summary>
        /// These tax totals are stored as given; adding traslados or retenciones through the
        /// Agregar methods does not update them.
        /// </summary>
        private decimal _totalImporteIEPS;
        private decimal _totalImporteISRRetenido;
        private decimal _totalImporteIVARetenido;
        private decimal _totalImporteImpLocTrasladado;
        private decimal _TotalImporteImpLocRetenido;
        /// <summary>
        /// The exchange rate exists twice: the 3.2 constructor fills only this text field, while
        /// the decimal _tipoCambio stays 0 unless TipoCambio is assigned.
        /// </summary>
        private string _strTipoCambio;
        private string _moneda;
        #endregion
        #region
        private EstatusDoc _estatus;
        private string _rutaFisica;
        private string _nombreArchivo;
        private string _archivoXML;
        /// <summary>
        /// Starts false; only the Emitido setter changes it.
        /// </summary>
        private bool _emitido = false;
        /// <summary>
        /// Campo que no está contemplado  en el Esquema
        /// se utiliza para mantener el numero de documento que va a ser pagado 
        /// </summary>
        private string _numeroCuentaPago;
        /// <summary>
        /// The validation flags all start false and change only through their setters; no method in
        /// this class sets or reads them.
        /// </summary>
        private bool _tieneEstructuraValida;

        private bool _tieneSerieFolioValido;
        private bool _tieneFechaCertificadoValida;

        private bool _tieneCertificadoValido;
        private bool _tieneCadenaOriginalValida;
        private bool _tieneEstandarCodificacionValida;

        private bool _tieneEncabezadoValido;
        /// <summary>
        /// Holds the original string as text assigned from outside; this class neither builds it
        /// nor compares it with the other fields.
        /// </summary>
        private string _cadenaOriginal;
        #endregion
        #region "Para Reportas"
        /// <summary>
        /// Stored separately from the traslados list; it is not summed from the IVA entries added
        /// through AgregarImpuestoTraslado.
        /// </summary>
        private decimal _totalImporteIva;
        #endregion
        #region "Para Facturas "
        private string _pedimento;
        /// <summary>
        /// The customs date is kept as text with no parsing, unlike Fecha, which is a DateTime.
        /// </summary>
        private string _fechaPedimento;
        private string _aduana;
        private decimal _tipoCambio;
        #endregion

        #region "Versión Comprobante 3.2"
        /// <summary>
        /// Atributo opcional.Datos que identifican el nodo donde el contribuyente
        /// expida el comprobante. Este nodo es opcional y sólo se incluirá cuando 
        /// sea información complementaria a la del domicilio del emisor.
        /// </summary>
        public string LugarExpedicion
        {
            // AgregarEmisor overwrites this on every call, so a value assigned before that call is
            // lost.
            get { return _lugarExpedicion; }
            set { _lugarExpedicion = value; }
        }
        /// <summary>
        /// Monto de Folio Fiscal original para las Notas de credito, contenidas en el esquema 3.2
        /// no requerido
        /// </summary>
        public decimal MontoFolioFiscalOriginal
        {
            get { return _montoFolioFiscalOriginal; }
            set { _montoFolioFiscalOriginal = value; }
        }



        public DateTime? FechaFolioFiscalOriginal
        {
            get { return _fechaFolioFiscalOriginal; }
            set { _fechaFolioFiscalOriginal = value; }
        }


        public string FolioFiscalOriginal
        {
            get { return _folioFiscalOriginal; }
            set { _folioFiscalOriginal = value; }
        }


        public string UUID
        {
            get { return _uUID; }
            set { _uUID = value; }
        }

        /// <summary>
        /// A partir 1 de enero de 2014 Obligatorio para Facilidades Fiscales.
        /// </summary>
        public decimal TotalImporteIEPS
        {
            get { return _totalImporteIEPS; }
            set { _totalImporteIEPS = value; }
        }

        public decimal TotalImporteISRRetenido
        {
            get { return _totalImporteISRRetenido; }
            set { _totalImporteISRRetenido = value; }
        }

        public decimal TotalImporteIVARetenido
        {
            get { return _totalImporteIVARetenido; }
            set { _totalImporteIVARetenido = value; }
        }
        #endregion

        #region "Versión 3.3"
        /// <summary>
        /// Atributo requerido Monto total de los impuestos Locales
        /// causados.
        /// </summary>
        public decimal TotalImporteImpLocTrasladado
        {
            get { return _totalImporteImpLocTrasladado; }
            set { _totalImporteImpLocTrasladado = value; }
        }
        /// <summary>
        /// Atributo requerido Monto total de las retenciones de Impuestos Locales Aplicable
        /// </summary>
        public decimal TotalImporteImpLocRetenido
        {
            get { return _TotalImporteImpLocRetenido; }
            set { _TotalImporteImpLocRetenido = value; }
        }
        #endregion

        /// <summary>
        /// Runs no checks and sets only TipoComprobanteEmitir to CFD; every other field keeps its
        /// default, including a null Version, so the caller must fill the rest through the
        /// properties.
        /// </summary>
        public Comprobante()
        {
            _tipoComprobanteEmitir = EnumTipoComprobanteEmitir.CFD;
        }

        #region Version 2.2
        /// <summary>
        /// The 2.x constructor: it validates the header only when esquema is 60, stores the values,
        /// marks the voucher as CFD and derives Version from the year of dtFecha. It does not set
        /// LugarExpedicion, currency or exchange rate.
        /// </summary>
        public Comprobante(string strFolio, DateTime dtFecha,
                           long iNoAprobacion, int iAnoAprobacion,
                           string strFormaDePago, decimal dSubTotal, decimal dTotal,
                           TipoComprobante eTipoDeComprobante,
                           long iIdDoc = 0, string strSerie = "", string strCondicionesDePago = "",
                           decimal dDescuento = 0, string strMotivoDescuento = "",
                           string strMetodoDePago = "",
                           int iIdTipoDocto = 0, int idEmpresa = 0,
                           int esquema = 60, string regimenFiscal = "", string numeroCuentaPago = "", int idSucursal = 0, string uuid = "")
        {
            // Any esquema other than the default 60 skips all five checks, so an empty folio or a
            // zero approval number is then accepted and stored.
            if (esquema == 60)
            {
                if (String.IsNullOrEmpty(strFolio))
                    throw new CFDException("Se requiere el Folio.");
                if (iNoAprobacion.Equals(0))
                    throw new CFDException("Se requiere el Número de Aprobación.");
                if (iAnoAprobacion.Equals(0))
                    throw new CFDException("Se requiere el Año de Aprobación.");
                if (String.IsNullOrEmpty(strFormaDePago))
                    throw new CFDException("Se requiere la Forma de Pago.");
                if (string.IsNullOrEmpty(regimenFiscal))
                    throw new CFDException("Se requiere el Régimen Fiscal del Comprobante.");
            }

            _folio = strFolio;
            _fecha = dtFecha;
            _noAprobacion = iNoAprobacion;
            _anoAprobacion = iAnoAprobacion;
            _formaDePago = strFormaDePago;
            _subTotal = dSubTotal;
            _total = dTotal;
            _tipoDeComprobante = eTipoDeComprobante;
            _idDocumento = iIdDoc;
            _serie = strSerie;
            _condicionesDePago = strCondicionesDePago;
            _descuento = dDescuento;
            _motivoDescuento = strMotivoDescuento;
            _metodoDePago = strMetodoDePago;
            _idTipoDocumento = iIdTipoDocto;
            _tipoComprobanteEmitir = EnumTipoComprobanteEmitir.CFD;
            _numeroCuentaPago = numeroCuentaPago;
            _regimenFiscal = regimenFiscal;

            // Version is chosen only from the calendar year of dtFecha: a date in 2011 gives "2.0"
            // and one in 2012 or later gives "2.2". The esquema value plays no part.
            if (dtFecha.Year < 2012)
            {
                _version = "2.0";
            }
            else
            {
                _version = "2.2";
            }

            _idEmrpesa = idEmpresa;

            _idSucursal = idSucursal;

            // An empty or omitted uuid leaves _uUID null rather than storing an empty string.
            if(!string.IsNullOrEmpty(uuid))
                _uUID = uuid;
        }
        #endregion
        #region version 3.2
        /// <summary>
        /// The 3.2 constructor always checks folio, payment form and tax regime, with no esquema
        /// switch and no approval data. It marks the voucher as CFDI and fixes Version at "3.2"
        /// whatever the date.
        /// </summary>
        public Comprobante(string strFolio, DateTime dtFecha,
                   string strFormaDePago, decimal dSubTotal, decimal dTotal,
                   TipoComprobante eTipoDeComprobante,
                   long iIdDoc = 0, string strSerie = "", string strCondicionesDePago = "",
                   decimal dDescuento = 0, string strMotivoDescuento = "",
                   string strMetodoDePago = "",
                   int iIdTipoDocto = 0, string tipoCambio = "", string moneda = "", string regimenFiscal = "", string numeroCuentaPago = "", int idEmpresa = 0, int idSucursal = 0
       )
        {

            // The checks run in this order, so with several values missing only the first failure
            // (folio) is reported.
            if (String.IsNullOrEmpty(strFolio))
                throw new CFDException("Se requiere el Folio.");
            if (String.IsNullOrEmpty(strFormaDePago))
                throw new CFDException("Se requiere la Forma de Pago.");
            if (string.IsNullOrEmpty(regimenFiscal))
                throw new CFDException("Se requiere el Régimen Fiscal del Comprobante.");

            _folio = strFolio;
            _fecha = dtFecha;
            _formaDePago = strFormaDePago;
            _subTotal = dSubTotal;
            _total = dTotal;
            _tipoDeComprobante = eTipoDeComprobante;
            _idDocumento = iIdDoc;
            _serie = strSerie;
            _condicionesDePago = strCondicionesDePago;
            _descuento = dDescuento;
            _motivoDescuento = strMotivoDescuento;
            _metodoDePago = strMetodoDePago;
            _idTipoDocumento = iIdTipoDocto;
            // tipoCambio is stored as text without parsing; an empty default leaves the decimal
            // TipoCambio untouched at 0.
            _strTipoCambio = tipoCambio;
            _moneda = moneda;
            _tipoComprobanteEmitir = EnumTipoComprobanteEmitir.CFDI;
            _regimenFiscal = regimenFiscal;
            _numeroCuentaPago = numeroCuentaPago;
            _version = "3.2";
            _idEmrpesa = idEmpresa;

            _idSucursal = idSucursal;
        }
        #endregion
        /// <summary>
        /// Validates the issuer, derives LugarExpedicion and replaces any previous issuer with a
        /// new Emisor holding the fiscal address. Because the issuer is rebuilt, an ExpedidoEn set
        /// earlier by AgregarExpedicion is discarded; the expedition address survives only if it is
        /// copied here (bMismoDomicilioExpedicion) or set again afterwards.
        /// </summary>
        public void AgregarEmisor(string strRfc,
                                  string strNombre,
                                  string strCalle,
                                  string strMunicipio,
                                  string strEstado,
                                  string strPais,
                                  string strCodigoPostal,
                                  string strNoExterior = "",
                                  string strNoInterior = "",
                                  string strColonia = "",
                                  string strLocalidad = "",
                                  string strReferencia = "",
                                  bool bMismoDomicilioExpedicion = false
            )
        {
            if (string.IsNullOrEmpty(strRfc))
                throw new CFDException("Se requiere el RFC del Emisor.");
            if (string.IsNullOrEmpty(strNombre))
                throw new CFDException("Se requiere el Nombre del Emisor.");
            // Only street, municipality, country and postal code are required for the address;
            // state, colony, locality, numbers and reference may be empty.
            if (string.IsNullOrEmpty(strCalle))
                throw new CFDException("Se requiere la Calle del Domicilio Fiscal del Emisor.");
            if (string.IsNullOrEmpty(strMunicipio))
                throw new CFDException("Se requiere el Municipio del Domicilio Fiscal del Emisor.");
            if (string.IsNullOrEmpty(strPais))
                throw new CFDException("Se requiere el País del Domicilio Fiscal del Emisor.");
            if (string.IsNullOrEmpty(strCodigoPostal))
                throw new CFDException("Se requiere el Código Postal del Domicilio Fiscal del Emisor.");



            // The RFC check is a minimum length only: 9 characters are rejected, while any longer
            // text passes with no pattern or upper limit.
            if (strRfc.Length < 10)
                throw new CFDException("El RFC del Emisor no es válido. Verificar estructura o longitud.");
            // Built from locality and state even when they are empty: locality "" and state "X"
            // give ", X", and both empty give ", ".
            LugarExpedicion = strLocalidad + ", " + strEstado;
            // When bMismoDomicilioExpedicion is false, ExpedidoEn stays unset unless
            // AgregarExpedicion is called afterwards.
            _emisor = new Emisor
                          {
                              Rfc = strRfc,
                              Nombre = strNombre,
                              DomicilioFiscal = new t_UbicacionFiscal
                                                    {
                                                        Calle = strCalle,
                                                        NoExterior = strNoExterior,
                                                        NoInterior = strNoInterior,
                                                        Colonia = strColonia,
                                                        Localidad = strLocalidad,
                                                        Municipio = strMunicipio,
                                                        Estado = strEstado,
                                                        Pais = strPais,
                                                        CodigoPostal = strCodigoPostal,
                                                        Referencia = strReferencia
                                                    }
                          };
            // Must run after _emisor is assigned above, because the copy reads the new issuer's
            // fiscal address.
            if (bMismoDomicilioExpedicion)
                CopiarDomicilioFiscalAExpedidoEn();

        }

        /// <summary>
        /// Builds a new t_Ubicacion from the fiscal address values one by one, so assigning
        /// ExpedidoEn later does not touch DomicilioFiscal. It relies on _emisor and its
        /// DomicilioFiscal being non-null, which AgregarEmisor guarantees before calling it.
        /// </summary>
        private void CopiarDomicilioFiscalAExpedidoEn()
        {
            _emisor.ExpedidoEn = new t_Ubicacion
                                     {
                                         Calle = _emisor.DomicilioFiscal.Calle,
                                         NoExterior = _emisor.DomicilioFiscal.NoExterior,
                                         NoInterior = _emisor.DomicilioFiscal.NoInterior,
                                         Colonia = _emisor.DomicilioFiscal.Colonia,
                                         Localidad = _emisor.DomicilioFiscal.Localidad,
                                         Municipio = _emisor.DomicilioFiscal.Municipio,
                                         Estado = _emisor.DomicilioFiscal.Estado,
                                         Pais = _emisor.DomicilioFiscal.Pais,
                                         CodigoPostal = _emisor.DomicilioFiscal.CodigoPostal,
                                         Referencia = _emisor.DomicilioFiscal.Referencia
                                     };
        }

        /// <summary>
        /// Sets or replaces the issuer's expedition address; only the country is required, all
        /// other parts default to empty strings.
        /// </summary>
        public void AgregarExpedicion(string strPais,
                                      string strCalle = "",
                                      string strNoExterior = "",
                                      string strNoInterior = "",
                                      string strColonia = "",
                                      string strCodigoPostal = "",
                                      string strMunicipio = "",
                                      string strEstado = "",
                                      string strLocalidad = "",
                                      string strReferencia = "")
        {

            // The country check runs before the issuer check, so an empty country throws even when
            // no issuer exists yet.
            if (string.IsNullOrEmpty(strPais))
                throw new CFDException("Se requiere el País del Domicilio de Expedición del Emisor.");
            // With no issuer yet the call does nothing and reports nothing; call AgregarEmisor
            // first, and do not call AgregarEmisor again afterwards.
            if (_emisor != null)
            {
                _emisor.ExpedidoEn = new t_Ubicacion
                                         {
                                             Calle = strCalle,
                                             NoExterior = strNoExterior,
                                             NoInterior = strNoInterior,
                                             Colonia = strColonia,
                                             Localidad = strLocalidad,
                                             Municipio = strMunicipio,
                                             Estado = strEstado,
                                             Pais = strPais,
                                             CodigoPostal = strCodigoPostal,
                                             Referencia = strReferencia
                                         };
            }

        }
        /// <summary>
        /// Validates and stores the receiver, replacing any earlier one; unlike AgregarEmisor it
        /// does not touch LugarExpedicion.
        /// </summary>
        public void AgregarReceptor(string strRfc,
                                    string strPais, string strNombre = "", string strCalle = "",
                                    string strNoExterior = "", string strNoInterior = "", string strColonia = "",
                                    string strCodigoPostal = "",
                                    string strMunicipio = "", string strEstado = "", string strLocalidad = "",
                                    string strReferencia = "")
        {
            if (string.IsNullOrEmpty(strRfc))
                throw new CFDException("Se requiere el RFC del Receptor.");
            if (string.IsNullOrEmpty(strPais))
                throw new CFDException("Se requiere el País del Domicilio del Receptor.");
            // Same minimum-length rule as for the issuer: fewer than 10 characters throws,
            // anything longer is accepted.
            if (strRfc.Length < 10)
                throw new CFDException("El RFC del Receptor no es válido. Verificar estructura o longitud.");

            _receptor = new Receptor
                            {
                                Rfc = strRfc,
                                Nombre = strNombre,
                                Domicilio = new t_Ubicacion
                                {
                                    Calle = strCalle,
                                    NoExterior = strNoExterior,
                                    NoInterior = strNoInterior,
                                    Colonia = strColonia,
                                    Localidad = strLocalidad,
                                    Municipio = strMunicipio,
                                    Estado = strEstado,
                                    Pais = strPais,
                                    CodigoPostal = strCodigoPostal,
                                    Referencia = strReferencia
                                },
                            };

        }

        /// <summary>
        /// Appends one line item and returns it. Quantity, unit price and amount are stored as
        /// passed without checking that dImporte equals dCantidad times dValorUnitario, so 2 × 10
        /// with an amount of 25 is kept.
        /// </summary>
        public Concepto AgregarConcepto(decimal dCantidad, string strDescripcion,
                                    decimal dValorUnitario, decimal dImporte,
                                    string strUnidad = "", string strNoIdentificacion = "",
                                    int iRenglon = 0,
                                    string campoUno = "", string campoDos = "", string campoTres = "", string campoCuatro = "",
                                    string porcentajeDescuento = "")
        {
            // iRenglon is used only in this message; when it is left at 0 the text ends in " 0".
            if (string.IsNullOrEmpty(strDescripcion))
                throw new CFDException("Se requiere la Descripción del Concepto " + iRenglon);

            // Creates the list on first use; if a list was assigned through Conceptos, items are
            // appended to it, and a fixed-size list such as an array makes Add throw
            // NotSupportedException.
            if (_conceptos == null)
                _conceptos = new List<Concepto>();
            var oConcepto = new Concepto
            {
                Cantidad = dCantidad,
                Unidad = strUnidad,
                NoIdentificacion = strNoIdentificacion,
                Descripcion = strDescripcion,
                ValorUnitario = dValorUnitario,
                Importe = dImporte,
                CampoUno = campoUno,
                CampoDos = campoDos,
                CampoTres = campoTres,
                CampoCuatro = campoCuatro,

                PorcentajeDescuento = porcentajeDescuento
            };
            // No duplicate check, so two identical calls add two separate lines, kept in call
            // order.
            _conceptos.Add(oConcepto);
            // The returned object is the one stored in the list, so further changes made by the
            // caller appear in Conceptos.
            return oConcepto;
        }

        /// <summary>
        /// Creates Impuesto and its transferred-tax list on first use and appends one entry.
        /// Neither amount nor rate is checked or tied to the line items, and the Impuesto totals
        /// fields are not updated.
        /// </summary>
        public void AgregarImpuestoTraslado(TipoImpuestoTraslado eTipo, decimal dImporte, decimal dTasa)
        {
            if (_impuesto == null) _impuesto = new Impuesto();
            if (_impuesto.Traslados == null) _impuesto.Traslados = new List<ImpuestoTraslado>();
            var t = new ImpuestoTraslado {Impuesto = eTipo, Importe = dImporte, Tasa = dTasa};
            _impuesto.Traslados.Add(t);
        }
        /// <summary>
        /// Withholdings carry an amount only, with no rate, and are appended in call order without
        /// merging entries of the same tax type.
        /// </summary>
        public void AgregarImpuestoRetencion(TipoImpuestoRetencion eTipo, decimal dImporte)
        {
            if (_impuesto == null) _impuesto = new Impuesto();
            if (_impuesto.Retenciones == null)
                _impuesto.Retenciones = new List<ImpuestoRetencion>();
            var t = new ImpuestoRetencion {Impuesto = eTipo, Importe = dImporte};
            _impuesto.Retenciones.Add(t);
        }

        /// <summary>
        /// Local withholdings go to their own list, separate from federal withholdings; each call
        /// adds one entry.
        /// </summary>
        public void AgregarImpuestoRetencionLocal(decimal dImporte, decimal dTasa)
        {
            if (_impuesto == null) _impuesto = new Impuesto();
            if (_impuesto.RetencionesLocales == null) _impuesto.RetencionesLocales = new List<ImpuestoRetencionLocal>();
            ImpuestoRetencionLocal r = new ImpuestoRetencionLocal {Importe = dImporte, Tasa = dTasa};
            _impuesto.RetencionesLocales.Add(r);
        }

        /// <summary>
        /// Local transferred taxes likewise get their own list, created on first use;
        /// TotalImporteImpLocTrasladado is not recalculated here.
        /// </summary>
        public void AgregarImpuestoTrasladoLocal(decimal dImporte, decimal dTasa)
        {
            if (_impuesto == null) _impuesto = new Impuesto();
            if (_impuesto.TrasladosLocales == null)
                _impuesto.TrasladosLocales = new List<ImpuestoTrasladadoLocal>();
            ImpuestoTrasladadoLocal r = new ImpuestoTrasladadoLocal {Importe = dImporte, Tasa = dTasa};
            _impuesto.TrasladosLocales.Add(r);
        }

        #region Propiedades del Comprobante
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int IdEmpresa
        {
            get { return _idEmrpesa; }
            set { _idEmrpesa = value; }
        }

        public int IdSucursal
        {
            get { return _idSucursal; }
            set { _idSucursal = value; }
        }

        public long IdDocumento
        {
            get { return _idDocumento; }
            set { _idDocumento = value; }
        }

        public int IdTipoDocumento
        {
            get { return _idTipoDocumento; }
            set { _idTipoDocumento = value; }
        }

        /// <summary>
        /// The setter can replace the version derived by the constructor; nothing re-checks that
        /// the stored fields fit the new value.
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string RfcEmisorSerieFolioEstatus
        {
            get { return _RfcEmisorSerieFolioEstatus; }
            set { _RfcEmisorSerieFolioEstatus = value; }
        }

        public string SerieFolio
        {
            get { return _serieFolio; }
            set { _serieFolio = value; }
        }

        public string Serie
        {
            get { return _serie; }
            set { _serie = value; }
        }

        public string Folio
        {
            get { return _folio; }
            set { _folio = value; }
        }

        public DateTime Fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }

        /// <summary>
        /// The seal is stored as assigned; this class does not compute or verify it.
        /// </summary>
        public string Sello
        {
            get { return sello; }
            set { sello = value; }
        }

        public long NoAprobacion
        {
            get { return _noAprobacion; }
            set { _noAprobacion = value; }
        }

        public int AnoAprobacion
        {
            get { return _anoAprobacion; }
            set { _anoAprobacion = value; }
        }

        public string FormaDePago
        {
            get { return _formaDePago; }
            set { _formaDePago = value; }
        }

        public string NoCertificado
        {
            get { return _noCertificado; }
            set { _noCertificado = value; }
        }

        public string Certificado
        {
            get { return _certificado; }
            set { _certificado = value; }
        }

        public string CondicionesDePago
        {
            get { return _condicionesDePago; }
            set { _condicionesDePago = value; }
        }

        public decimal SubTotal
        {
            get { return _subTotal; }
            set { _subTotal = value; }
        }

        public decimal Descuento
        {
            get { return _descuento; }
            set { _descuento = value; }
        }

        public string MotivoDescuento
        {
            get { return _motivoDescuento; }
            set { _motivoDescuento = value; }
        }

        public decimal Total
        {
            get { return _total; }
            set { _total = value; }
        }

        public string MetodoDePago
        {
            get { return _metodoDePago; }
            set { _metodoDePago = value; }
        }

        public TipoComprobante TipoDeComprobante
        {
            get { return _tipoDeComprobante; }
            set { _tipoDeComprobante = value; }
        }

        public Emisor Emisor
        {
            get { return _emisor; }
            set { _emisor = value; }
        }

        public Receptor Receptor
        {
            get { return _receptor; }
            set { _receptor = value; }
        }

        /// <summary>
        /// Assigning a new list replaces every concept added so far; later AgregarConcepto calls
        /// append to the assigned list.
        /// </summary>
        public IList<Concepto> Conceptos
        {
            get { return _conceptos; }
            set { _conceptos = value; }
        }

        /// <summary>
        /// Assigning null here makes the next AgregarImpuesto* call start a fresh Impuesto,
        /// dropping earlier taxes.
        /// </summary>
        public Impuesto Impuesto
        {
            get { return _impuesto; }
            set { _impuesto = value; }
        }
        #endregion

        #region Nuevas Propiedads  VERSION 3.3

        /// <summary>
        /// Identificador del Regimentributario para este 
        /// comprobante, con valor utilizado de acuerdo al catalogo de regimenes.
        /// </summary>
        public string RegimenFiscal
        {
            get { return _regimenFiscal; }
            // The setter accepts null or empty, bypassing the constructor checks that rejected an
            // empty regime.
            set { _regimenFiscal = value; }
        }


        /// <summary>
        /// Campo que no está contemplado  en el Esquema 3.3
        /// se utiliza para mantener el numero de documento que va a ser pagado, NumeroCtaPago.
        /// </summary>
        public string NumeroCuentaPago
        {
            get { return _numeroCuentaPago; }
            set { _numeroCuentaPago = value; }
        }
        #endregion


        /// <summary>
        /// El estatus del documento.
        /// </summary>
        public EstatusDoc Estatus
        {
            get { return _estatus;}
            set { _estatus = value; }
        }
        /// <summary>
        /// Ruta Fiisca del archivo XML
        /// </summary>
        public string RutaFisica
        {
            get { return _rutaFisica; }
            set { _rutaFisica = value; }
        }
        /// <summary>
        /// Nombre o etiqueta del archivo original.
        /// </summary>
        public string NombreArchivo
        {
            get { return _nombreArchivo; }
            set { _nombreArchivo = value; }
        }

        /// <summary>
        /// Contiene el archivo XML con el comprobante generado para escribirlo en disco
        /// </summary>
        public string ArchivoXML
        {
            get { return _archivoXML; }
            set { _archivoXML = value; }
        }
        /// <summary>
        /// Verifica si el comprobante ha sido emitido.
        /// </summary>
        public bool Emitido
        {
            // Stored flag only; no method here sets it after emission.
            get { return _emitido; }
            set { _emitido = value; }
        }

        /// <summary>
        /// Propiedad que indica que la estructura del archivo que contiene el comprobante
        /// Es válida de acuerdo al esquema del comprobante.
        /// </summary>
        public bool TieneEstructuraValida
        {
            get { return _tieneEstructuraValida; }
            set { _tieneEstructuraValida = value; }
        }
        /// <summary>
        /// Propiedad que indica que el número de Serie y Folio es válido según la estructura y patrón
        /// definida para el Emisor
        /// </summary>
        public bool TieneSerieFolioValido
        {
            get { return _tieneSerieFolioValido; }
            set { _tieneSerieFolioValido = value; }
        }

        /// <summary>
        /// Propiedad que indica que la fecha del certificado es válida ya que puede estar fuera del rango
        /// establecido por la autoridad correspondiente.
        /// </summary>
        public bool TieneFechaCertificadoValida
        {
            get { return _tieneFechaCertificadoValida; }
            set { _tieneFechaCertificadoValida = value; }
        }

        /// <summary>
        /// Propiedad que indica que el certificado es válido y que cumple con las reglas establecidas
        /// por la autoridad correspondiente para comprobantes en CFDIV2
        /// </summary>
        public bool TieneCertificadoValido
        {
            get { return _tieneCertificadoValido; }
            set { _tieneCertificadoValido = value; }
        }

        /// <summary>
        /// Propiedad que indica si la cadena original cumple con la estructura establecida por la 
        /// autoridad correspondiente
        /// </summary>
        public bool TieneCadenaOriginalValida
        {
            get { return _tieneCadenaOriginalValida; }
            set { _tieneCadenaOriginalValida = value; }
        }

        /// <summary>
        /// Propiedad que indica que el estándar de codificación de caracteres para el
        /// XML que conforma el comprobante es válido.
        /// </summary>
        public bool TieneEstandarCodificacionValida
        {
            get { return _tieneEstandarCodificacionValida; }
            set { _tieneEstandarCodificacionValida = value; }
        }

        /// <summary>
        /// Propiedad que indica si el encabezado del documento es Válido
        /// según el esquema del mismo.
        /// </summary>
        public bool TieneEncabezadoValido
        {
            get { return _tieneEncabezadoValido; }
            set { _tieneEncabezadoValido = value; }
        }

        /// <summary>
        /// Propiedad que contiene la cadena original del comprobante
        /// utilizada para la generación del CfdiTimbre.
        /// </summary>
        public string CadenaOriginal
        {
            // Text assigned from outside; it is not rebuilt when other properties change.
            get { return _cadenaOriginal; }
            set { _cadenaOriginal = value; }
        }

        /// <summary>
        /// Total del importe de IVA del comprobante.
        /// </summary>
        public decimal TotalImporteIva
        {
            get { return _totalImporteIva; }
            set { _totalImporteIva = value; }
        }
        /// <summary>
        /// NumeroPedimento e la exportación de carne de bovino 
        /// </summary>
        public string Pedimento
        {
            get { return _pedimento; }
            set { _pedimento = value; }
        }
        /// <summary>
        /// Fecha de pedimento en la exportación de Carne de Bovino
        /// </summary>
        public string FechaPedimento
        {
            get { return _fechaPedimento; }
            set { _fechaPedimento = value; }
        }
        /// <summary>
        /// Aduana en la Exortación de carne de bovino.
        /// </summary>
        public string Aduana
        {
            get { return _aduana; }
            set { _aduana = value; }
        }

        /// <summary>
        /// Tipo de cambio  Exportación de Carne de Bovino
        /// </summary>
        public decimal TipoCambio
        {
            get { return _tipoCambio; }
            set { _tipoCambio = value; }
        }
        /// <summary>
        /// Tipo de cambio  Exportación de Carne de Bovino. Esquema facturación de Carne de Bovino
        /// </summary>
        public string StrTipoCambio
        {
            get { return _strTipoCambio; }
            set { _strTipoCambio = value; }
        }
        /// <summary>
        /// Moneda en que se especofica el Comprobante 
        /// </summary>
        public string Moneda
        {
            get { return _moneda; }
            set { _moneda = value; }
        }

        /// <summary>
        /// Set by every constructor: CFD for the parameterless and 2.x ones, CFDI for the 3.2 one.
        /// The setter can change it without any effect on Version.
        /// </summary>
        private EnumTipoComprobanteEmitir _tipoComprobanteEmitir;
        /// <summary>
        /// CFD CFDIv(Segun se imoprima el código de barras)
        /// </summary>
        public EnumTipoComprobanteEmitir TipoComprobanteEmitir
        {
            get { return _tipoComprobanteEmitir; }
            set { _tipoComprobanteEmitir = value; }
        }

        /// <summary>
        /// Cadena Original que contiene las siguientes partes del comprobante:
        /// UUID
        ///Fecha y Hora de Certificación SAT
        ///Número de Serie de Certificado del Proveedor de Timbre Fiscal Digital 
        ///Sello Digital de CFDI
        /// </summary>
        public string CadenaOriginalTimbre
        {
            // Stored as assigned; this class does not build it from UUID, Sello or the other
            // fields listed above.
            get { return _cadenaOriginalTimbre; }
            set { _cadenaOriginalTimbre = value; }
        }
        private string _cadenaOriginalTimbre;

    }
}
