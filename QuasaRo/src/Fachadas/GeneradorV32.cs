using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using QuasaRo.CFDv32;
using QuasaRo.ComplementosConcepto;
using QuasaRo.ComplementosConcepto.Terceros;
using QuasaRo.mx.cfdis.ws2014;
using QuasaRo.Utilerias.Certificado;
using QuasaRo.Utilerias.CadenaOriginal;
using QuasaRo.Utilerias.Compresor;
using QuasaRo.Utilerias.SelloDigital;
using QuasaRo.Utilerias.Validador;
using QuasaRo.Fachadas.Lector;
using QuasaRo.ComplementoComprobante;

namespace QuasaRo.Fachadas
{
    /// <summary>
    /// Construye una factura electrónica en formato XML.
    /// </summary>
    public class GeneradorV32
    {
        private int _numeroDecimalesEnDetalle = 2;
        private int _numeroDecimalesEnImpuestos = 2;
        private int _numeroDecimalesEnTotales = 2;
        private List<ItemsChoiceType> _datosDeEntregaTipo;
        private List<string> _datosEntregaValores;
        private detallista _detallista;
        private ComprobanteEmisor _emisor;
        private ImpuestosLocales _implocal;
        private ComprobanteImpuestos _impuestos;
        private List<detallistaAllowanceCharge> _lstAllowanceCharge;
        private List<ComprobanteConcepto> _lstConceptos;
        private List<detallistaCurrency> _lstCurrency;
        private List<detallistaCustoms> _lstCustoms;
        private List<detallistaOrderIdentificationReferenceIdentification> _lstIdReferencias;
        private List<detallistaReferenceIdentification> _lstInformacionAdicional;
        private List<detallistaSpecialInstruction> _lstInstruccionesEspeciales;
        
        private List<detallistaLineItem> _lstLineItem;
        private List<string> _lstReferenciasDeEntrega;
        private List<ImpuestosLocalesRetencionesLocales> _lstRentecionesLocales;
        private List<ImpuestosLocalesTrasladosLocales> _lstTrasladosLocales;
        private Nomina _nomina;
        private NominaDeducciones _nominaDeducciones;
        private NominaPercepciones _nominaPercepciones;
        private ComprobanteReceptor _receptor;
        private readonly NotariosPublicosDatosEnajenanteDatosEnajenantesCopSC DatosEnajenanteCopSC = new NotariosPublicosDatosEnajenanteDatosEnajenantesCopSC();

        private readonly NotariosPublicosDatosAdquirienteDatosAdquirientesCopSC adquirienteLst = new NotariosPublicosDatosAdquirienteDatosAdquirientesCopSC();
        private NotariosPublicos _complementoNotario;
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public GeneradorV32()
        {
            // La configuración regional se establece a español de México
            CultureInfo newCulture = CultureInfo.CreateSpecificCulture("es-MX");
            Thread.CurrentThread.CurrentCulture = newCulture;
            Thread.CurrentThread.CurrentUICulture = newCulture;
            XmlZipRespuestaPac = null;
            XmlUnZipRespuestaPac = null;
            Tfd = null;
            // These are format templates. P01DatosGenerales replaces {0} once with serie+folio, so
            // a second call to it finds no placeholder and leaves the names unchanged.
            NombreArchivoZip = "CFDv32_{0}.zip";
            NombreArchivoXml = "CFDv32_{0}.xml";
            Cfdi = null;
            CadenaSat = null;
            CadenaCbb = null;
            Cfd = new Comprobante();
        }

        public string AcuseCancelacion { get; private set; }

        /// <summary>
        /// Almacena la cadena para comprobar en código de barras
        /// </summary>
        public string CadenaCbb { get; private set; }

        /// <summary>
        /// Almacena la cadena original del comprobante fiscal digital
        /// </summary>
        public string CadenaOriginalCfd { get; private set; }

        /// <summary>
        /// Almacena la cadena original del complemento de certificación SAT
        /// </summary>
        public string CadenaSat { get; private set; }

        /// <summary>
        /// Obtiene o establece el objeto Comprobante Fiscal Digital
        /// </summary>
        public Comprobante Cfd { get; set; }

        /// <summary>
        /// Replaces Cfd and rebuilds the internal tax totals from its tax nodes, so later P05 calls
        /// append to them rather than starting from zero.
        /// </summary>
        public void CargarCfd(Comprobante cfdIn)
        {
            Cfd = cfdIn;
            if (Cfd.Impuestos != null)
            {
                // Every retention that is not ISR is re-added as IVA. The importe goes through the
                // invariant culture so that P05 parses it back under the same rules.
                ComprobanteImpuestosTraslado[] trasladosIn = Cfd.Impuestos.Traslados;
                if ((Cfd.Impuestos.Retenciones != null) && (Cfd.Impuestos.Retenciones.Length > 0))
                {
                    foreach (ComprobanteImpuestosRetencion ret in Cfd.Impuestos.Retenciones)
                    {
                        if (ret.impuesto == ComprobanteImpuestosRetencionImpuesto.ISR)
                            P05ImpuestosRetencionIsr(ret.importe.ToString(CultureInfo.InvariantCulture));
                        else
                            P05ImpuestosRetencionIva(ret.importe.ToString(CultureInfo.InvariantCulture));
                    }
                }
                if ((trasladosIn != null) && (trasladosIn.Length > 0))
                {
                    foreach (ComprobanteImpuestosTraslado tras in trasladosIn)
                    {
                        if (tras.impuesto == ComprobanteImpuestosTrasladoImpuesto.IVA)
                            P05ImpuestosTrasladoIva(tras.tasa.ToString(CultureInfo.InvariantCulture), tras.importe.ToString(CultureInfo.InvariantCulture));
                        else
                            P05ImpuestosTrasladoIeps(tras.tasa.ToString(CultureInfo.InvariantCulture), tras.importe.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Obtiene el comprobante fiscal digital desde la respuesta del PAC
        /// </summary>
        public Comprobante Cfdi { get; private set; }

        /// <summary>
        /// Obtiene el mensaje de error
        /// </summary>
        public string MensajeError { get; private set; }

        /// <summary>
        /// Obtiene el nombre del archivo XML
        /// </summary>
        public string NombreArchivoXml { get; private set; }

        /// <summary>
        /// Obtiene el nombre del archivo ZIP
        /// </summary>
        public string NombreArchivoZip { get; private set; }

        /// <summary>
        /// Setter only. Values below 2 become 2 and values above 6 become 6, so 8 gives 6 and 0
        /// gives 2. The value applies to quantities and amounts on concept lines added after it is
        /// set.
        /// </summary>
        public int NumeroDecimalesEnDetalle
        {
            set
            {
                if (value < 2)
                {
                    _numeroDecimalesEnDetalle = 2;
                }
                else if (value > 6)
                {
                    _numeroDecimalesEnDetalle = 6;
                }
                else
                {
                    _numeroDecimalesEnDetalle = value;
                }
            }
        }

        /// <summary>
        /// Same 2 to 6 clamp as NumeroDecimalesEnDetalle. It applies to tax rates and amounts added
        /// after it is set.
        /// </summary>
        public int NumeroDecimalesEnImpuestos
        {
            set
            {
                if (value < 2)
                {
                    _numeroDecimalesEnImpuestos = 2;
                }
                else if (value > 6)
                {
                    _numeroDecimalesEnImpuestos = 6;
                }
                else
                {
                    _numeroDecimalesEnImpuestos = value;
                }
            }
        }

        /// <summary>
        /// Same 2 to 6 clamp. It applies to header totals and to the notary amounts and
        /// percentages.
        /// </summary>
        public int NumeroDecimalesEnTotales
        {
            set
            {
                if (value < 2)
                {
                    _numeroDecimalesEnTotales = 2;
                }
                else if (value > 6)
                {
                    _numeroDecimalesEnTotales = 6;
                }
                else
                {
                    _numeroDecimalesEnTotales = value;
                }
            }
        }

        /// <summary>
        /// Almacena el sello digital calculado del comprobante fiscal
        /// </summary>
        public string SelloDigitalCfd { get; private set; }

        /// <summary>
        /// Obtiene el Timbre Fiscal Digital de la respuesta del PAC
        /// </summary>
        public TimbreFiscalDigital Tfd { get; private set; }

        /// <summary>
        /// Obtiene la respuesta de PAC desempaquetada y descomprimida
        /// </summary>
        public byte[] XmlUnZipRespuestaPac { get; private set; }

        /// <summary>
        /// Obtiene la respuesta del PAC, en formato ZIP
        /// </summary>
        public byte[] XmlZipRespuestaPac { get; private set; }

        /// <summary>
        /// Integra la adenda al Cfdi
        /// </summary>
        /// <param name="nodoAddenda">Nodo de la adenda representado en XmlElement</param>
        /// <returns>Cierto o falso</returns>
        public bool Addenda_Integrar(XmlElement nodoAddenda)
        {
            if (Cfdi != null)
            {
                var nodos = new List<XmlElement>();
                if (Cfdi.Addenda != null)
                {
                    nodos = new List<XmlElement>(Cfdi.Addenda.Any);
                }
                nodos.Add(nodoAddenda);
                var addenda = new ComprobanteAddenda
                                {
                                    Any = nodos.ToArray()
                                };
                Cfdi.Addenda = addenda;
                return true;
            }
            // This can only be reached when Cfdi is null, so the final return false is never
            // reached.
            if (Cfdi == null)
            {
                MensajeError = "No se ha creado el documento XML.";
                return false;
            }
            return false;
        }

        /// <summary>
        /// Serializes the notary supplement and appends it to Cfd.Complemento. Call it after all
        /// ComplementoNotariosPublicos_02 calls and before P07, because nodes added afterwards are
        /// not in the original string or the seal. Each call appends one more node.
        /// </summary>
        public void ComplementoNotariosPublicos_Cerrar()
        {
            if (_complementoNotario == null)
                return;

            // Convertirlo a xml
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(_complementoNotario.Serialize());
            XmlElement nodoCustoms = xmlDoc.DocumentElement;

            if (Cfd.Complemento != null)
            {
                var complementos = Cfd.Complemento.Any.ToList();
                complementos.Add(nodoCustoms);
                Cfd.Complemento.Any = complementos.ToArray();
            }
            else
            {
                Cfd.Complemento = new ComprobanteComplemento
                    {
                        Any = new[] { nodoCustoms }
                    };
            }
        }

        /// <summary>
        /// Creates the supplement with Version "1.0" only if none exists. The _02 methods create
        /// one without a version when they run first.
        /// </summary>
        public void ComplementoNotariosPublicos_01()
        {
            if (_complementoNotario != null)
                return;

            _complementoNotario = new NotariosPublicos
                {
                    Version = "1.0"
                };
        }

        /// <summary>
        /// Descripcion de los inmuebles
        /// </summary>
        /// <param name="tipoInmueble">Tipo de inmueble</param>
        /// <param name="calle">Calle</param>
        /// <param name="noExterior">No exterior</param>
        /// <param name="noInterior">No interior</param>
        /// <param name="colonia">Colonia</param>
        /// <param name="localidad">Localidad</param>
        /// <param name="referencia">Referencia</param>
        /// <param name="municipio">Municipio</param>
        /// <param name="estado">Estado</param>
        /// <param name="pais">Pais</param>
        /// <param name="codigoPostal">Codigo postal</param>
        public void ComplementoNotariosPublicos_02_DescInmuebles(string tipoInmueble, string calle, string noExterior,
            string noInterior, string colonia, string localidad, string referencia, string municipio, string estado, string pais, string codigoPostal)
        {
            if (_complementoNotario == null)
            {
                _complementoNotario = new NotariosPublicos();
            }

            var desInmueble = new NotariosPublicosDescInmueble()
                {
                    TipoInmueble = CGlobal.GetSafeString(tipoInmueble),
                    Calle = CGlobal.GetSafeString(calle),
                    NoExterior = CGlobal.GetSafeString(noExterior),
                    NoInterior = CGlobal.GetSafeString(noInterior),
                    Colonia = CGlobal.GetSafeString(colonia),
                    Localidad = CGlobal.GetSafeString(localidad),
                    Referencia = CGlobal.GetSafeString(referencia),
                    Municipio = CGlobal.GetSafeString(municipio),
                    Estado = CGlobal.GetSafeString(estado),
                    Pais = CGlobal.GetSafeString(pais),
               CodigoPostal = CGlobal.GetSafeString(codigoPostal)
                };

            // Relies on the NotariosPublicos constructor having initialised DescInmuebles.
            _complementoNotario.DescInmuebles.Add(desInmueble);
        }

        /// <summary>
        /// Datos de la operacion
        /// </summary>
        /// <param name="numInstrumentoNotarial">Num instrumento notarial</param>
        /// <param name="fechaInstNotarial">Fecha instrumento notarial (Aaaa-mm-dd)</param>
        /// <param name="montoOperacion">Monto de la operacion</param>
        /// <param name="subtotal">Subtotal</param>
        /// <param name="iva">Iva</param>
        public void ComplementoNotariosPublicos_02_DatosOperacion(int numInstrumentoNotarial, string fechaInstNotarial, string montoOperacion, string subtotal, string iva)
        {
            if (_complementoNotario == null)
            {
                _complementoNotario = new NotariosPublicos();
            }

            var datosOperacion = new NotariosPublicosDatosOperacion()
            {
                NumInstrumentoNotarial = numInstrumentoNotarial,
                FechaInstNotarial = CGlobal.GetSafeDateTime(fechaInstNotarial, FormatoFecha.YyyyMMdd),
                MontoOperacion = CGlobal.GetSafeDecimal(montoOperacion, _numeroDecimalesEnTotales),
                Subtotal = CGlobal.GetSafeDecimal(subtotal, _numeroDecimalesEnTotales),
                IVA = CGlobal.GetSafeDecimal(iva, _numeroDecimalesEnTotales)
            };

            _complementoNotario.DatosOperacion = datosOperacion;
        }


        /// <summary>
        ///  Datos del notario
        /// </summary>
        /// <param name="curp">Curp</param>
        /// <param name="numNotaria">Num notaria</param>
        /// <param name="entidadFederativa">Entidad federativa</param>
        /// <param name="adscripcion">Adscripcion</param>
        public void ComplementoNotariosPublicos_02_DatosNotario(string curp, int numNotaria, string entidadFederativa, string adscripcion)
        {
            if (_complementoNotario == null)
            {
                _complementoNotario = new NotariosPublicos();
            }

            var datosNotario = new NotariosPublicosDatosNotario()
            {
                CURP = CGlobal.GetSafeString(curp),
                NumNotaria = numNotaria,
                EntidadFederativa = entidadFederativa,
                Adscripcion = CGlobal.GetSafeString(adscripcion)
            };

            _complementoNotario.DatosNotario = datosNotario;
        }


        /// <summary>
        /// Datos del enajenante
        /// </summary>
        ///  <param name="coproSocConyugalE">Copro soc conyugal e</param>
        public void ComplementoNotariosPublicos_02_DatosEnajenante(bool coproSocConyugalE)
        {
            if (_complementoNotario == null)
            {
                _complementoNotario = new NotariosPublicos();
            }

            _complementoNotario.DatosEnajenante = new NotariosPublicosDatosEnajenante()
            {
                CoproSocConyugalE =
                    coproSocConyugalE
                        ? NotariosPublicosDatosEnajenanteCoproSocConyugalE.Si
                        : NotariosPublicosDatosEnajenanteCoproSocConyugalE.No
            };
        }

        /// <summary>
        /// Datos de un enajenante
        /// </summary>
        /// <param name="nombre">Nombre</param>
        /// <param name="apellidoPaterno">Apellido paterno</param>
        /// <param name="apellidoMaterno">Apellido materno</param>
        /// <param name="rfc">Rfc</param>
        /// <param name="curp">Curp</param>
        public void ComplementoNotariosPublicos_02_DatosEnajenante_DatosUnEnajenante(string nombre, string apellidoPaterno, string apellidoMaterno, string rfc, string curp)
        {
            // Requires ComplementoNotariosPublicos_02_DatosEnajenante to have run first, because
            // DatosEnajenante is dereferenced here without a null check.
            var datosunemajenante = new NotariosPublicosDatosEnajenanteDatosUnEnajenante()
            {
                Nombre = CGlobal.GetSafeString(nombre),
                ApellidoPaterno = CGlobal.GetSafeString(apellidoPaterno),
                ApellidoMaterno = CGlobal.GetSafeString(apellidoMaterno),
                RFC = CGlobal.GetSafeString(rfc),
                CURP = CGlobal.GetSafeString(curp)
            };

            _complementoNotario.DatosEnajenante.Item = datosunemajenante;
        }

        /// <summary>
        /// Datos de enajenante copro soc
        /// </summary>
        /// <param name="nombre">Nombre</param>
        /// <param name="apellidoPaterno">Apellido paterno</param>
        /// <param name="apellidoMaterno">Apellido materno</param>
        /// <param name="rfc">Rfc</param>
        /// <param name="curp">Curp</param>
        /// <param name="porcentaje">Porcentaje</param>
        public void ComplementoNotariosPublicos_02_DatosEnajenante_DatosEnajenanteCopSC(string nombre, string apellidoPaterno,
                      string apellidoMaterno, string rfc, string curp, string porcentaje)
        {
            // Also requires DatosEnajenante. Entries accumulate in one readonly list shared across
            // calls, and each call re-assigns that same list as the Item.
            var datosEnajenanteCopSc = new NotariosPublicosDatosEnajenanteDatosEnajenantesCopSCDatosEnajenanteCopSC()
            {
                Nombre = CGlobal.GetSafeString(nombre),
                ApellidoPaterno = CGlobal.GetSafeString(apellidoPaterno),
                ApellidoMaterno = CGlobal.GetSafeString(apellidoMaterno),
                RFC = CGlobal.GetSafeString(rfc),
                CURP = CGlobal.GetSafeString(curp),
                Porcentaje = CGlobal.GetSafeDecimal(porcentaje,_numeroDecimalesEnTotales)
            };

            DatosEnajenanteCopSC.DatosEnajenanteCopSC.Add(datosEnajenanteCopSc);

            _complementoNotario.DatosEnajenante.Item = DatosEnajenanteCopSC;
        }

        /// <summary>
        /// Datos del adquiriente
        /// </summary>
        /// <param name="coproSocConyugalE">Copro soc conyugal e</param>
        public void ComplementoNotariosPublicos_02_DatosAdquiriente(bool coproSocConyugalE)
        {
            if (_complementoNotario == null)
            {
                _complementoNotario = new NotariosPublicos();
            }

            _complementoNotario.DatosAdquiriente = new NotariosPublicosDatosAdquiriente()
            {
                CoproSocConyugalE =
                    coproSocConyugalE
                        ? NotariosPublicosDatosAdquirienteCoproSocConyugalE.Si
                        : NotariosPublicosDatosAdquirienteCoproSocConyugalE.No
            };
        }

        /// <summary>
        /// Datos de un adquiriente
        /// </summary>
        /// <param name="nombre">Nombre</param>
        /// <param name="apellidoPaterno">Apellido paterno</param>
        /// <param name="apellidoMaterno">Apellido materno</param>
        /// <param name="rfc">Rfc</param>
        /// <param name="curp">Curp</param>
        public void ComplementoNotariosPublicos_02_DatosAdquiriente_DatosUnAdquiriente(string nombre, string apellidoPaterno, string apellidoMaterno, string rfc, string curp)
        {
            // Requires ComplementoNotariosPublicos_02_DatosAdquiriente to have run first.
            var datosUnAdquiriente =
                new NotariosPublicosDatosAdquirienteDatosUnAdquiriente()
                    {
                        Nombre = CGlobal.GetSafeString(nombre),
                        ApellidoPaterno = CGlobal.GetSafeString(apellidoPaterno),
                        ApellidoMaterno = CGlobal.GetSafeString(apellidoMaterno),
                        RFC = CGlobal.GetSafeString(rfc),
                        CURP = CGlobal.GetSafeString(curp)
                    };
            _complementoNotario.DatosAdquiriente.Item = datosUnAdquiriente;
        }

        /// <summary>
        /// Datos de un adquiriente copro soc
        /// </summary>
        /// <param name="nombre">Nombre</param>
        /// <param name="apellidoPaterno">Apellido paterno</param>
        /// <param name="apellidoMaterno">Apellido materno</param>
        /// <param name="rfc">Rfc</param>
        /// <param name="curp">Curp</param>
        /// <param name="porcentaje">Porcentaje</param>
        public void ComplementoNotariosPublicos_02_DatosAdquiriente_DatosAdquirientesCopSC(string nombre, string apellidoPaterno,
                      string apellidoMaterno, string rfc, string curp, string porcentaje)
        {
            // Also requires DatosAdquiriente. Entries accumulate in the readonly adquirienteLst
            // for the life of this instance.
            var datosAdquirienteCopSc = new NotariosPublicosDatosAdquirienteDatosAdquirientesCopSCDatosAdquirienteCopSC()
            {
                Nombre = CGlobal.GetSafeString(nombre),
                ApellidoPaterno = CGlobal.GetSafeString(apellidoPaterno),
                ApellidoMaterno = CGlobal.GetSafeString(apellidoMaterno),
                RFC = CGlobal.GetSafeString(rfc),
                CURP = CGlobal.GetSafeString(curp),
                Porcentaje = CGlobal.GetSafeDecimal(porcentaje, _numeroDecimalesEnTotales)
            };

            adquirienteLst.DatosAdquirienteCopSC.Add(datosAdquirienteCopSc);

            _complementoNotario.DatosAdquiriente.Item = adquirienteLst;
        }

        /// <summary>
        /// Detallista
        /// </summary>
        /// <param name="estatusDocumento">Estatus del documento</param>
        /// <param name="tipoIdentificacionDePago">Tipo idendificacion de pago</param>
        public void ComplementoDetallista01_Detallista(detallistaDocumentStatus estatusDocumento, detallistaRequestForPaymentIdentificationEntityType tipoIdentificacionDePago)
        {
            _detallista = new detallista
                              {
                                  @type = "SimpleInvoiceType",
                                  documentStructureVersion = "AMC8.1",
                                  documentStatus = estatusDocumento,
                                  contentVersion = "1.3.1",
                                  requestForPaymentIdentification = new detallistaRequestForPaymentIdentification
                                                                        {
                                                                            entityType = tipoIdentificacionDePago
                                                                        }
                              };
        }

        /// <summary>
        /// Agregar instruccione sespeciales (P.ej. Pedimento de importacion)
        /// </summary>
        /// <param name="codigo">Codigo de la instruccion especial</param>
        /// <param name="textos">Texto separado por el caracter |</param>
        /// <returns>Cierto si el elemento se agrego de forma correcta, falso si no</returns>
        public bool ComplementoDetallista02_SpecialInstruction(detallistaSpecialInstructionCode codigo, string textos)
        {
            if (_detallista == null)
            {
                MensajeError = "No se ha llamado al metodo ComplementoDetallista01";
                return false;
            }
            if (_lstInstruccionesEspeciales == null)
            {
                _lstInstruccionesEspeciales = new List<detallistaSpecialInstruction>();
            }

            // The list allows at most 4 entries, so the fifth call fails.
            if (_lstInstruccionesEspeciales.Count > 3)
            {
                MensajeError = "No puede agregar mas de 4 instrucciones.";
                return false;
            }

            // A null textos throws here. Split always returns at least one element, so the length
            // check below never fails for a non-null string.
            var textosArray = textos.Split('|');
            var instruccion = new detallistaSpecialInstruction
                                  {
                                      code = codigo,
                                      text = textosArray
                                  };
            if (instruccion.text.Length == 0)
            {
                MensajeError = "ComplementoDetallista02_AgregarInstruccionEspecial: El atributo texto es obligatorio.";
                return false;
            }

            _lstInstruccionesEspeciales.Add(instruccion);
            return true;
        }

        /// <summary>
        /// Referencias
        /// </summary>
        /// <param name="fechaReferencia">Fecha referencia</param>
        /// <returns>Cierto si el elemento se agrego de forma correcta, falso si no</returns>
        public bool ComplementoDetallista03_OrderIdentification(string fechaReferencia)
        {
            if (_detallista == null)
            {
                MensajeError = "No se ha llamado al metodo ComplementoDetallista01";
                return false;
            }

            var datosorden = new detallistaOrderIdentification();
            if (fechaReferencia != null)
            {
                // Convert.ToDateTime uses the current thread culture, which is es-MX when this
                // object is created on the same thread.
                datosorden.ReferenceDate = Convert.ToDateTime(fechaReferencia);
                datosorden.ReferenceDateSpecified = true;
            }

            _detallista.orderIdentification = datosorden;
            return true;
        }

        /// <summary>
        /// Identificacion de la orden. Agregar Identificacion de Referencia
        /// </summary>
        /// <param name="valor">Valor de la identificacion</param>
        /// <param name="tipo">Tipo de la identificacion</param>
        /// <returns>Cierto si el elemento se agrego de forma correcta, falso si no</returns>
        public bool ComplementoDetallista04_IdentificacionDeOrden_AgregarIdentificacionReferencia(string valor, detallistaOrderIdentificationReferenceIdentificationType tipo)
        {
            if (_detallista == null)
            {
                MensajeError = "No se ha llamado al metodo ComplementoDetallista01";
                return false;
            }
            if (_lstIdReferencias == null)
            {
                _lstIdReferencias = new List<detallistaOrderIdentificationReferenceIdentification>();
            }
            // Limit of 30 references: the check rejects the call once 30 are already stored.
            if (_lstIdReferencias.Count > 29)
            {
                MensajeError = "No puede agregar mas de 30 Referencias.";
                return false;
            }

            var referencia = new detallistaOrderIdentificationReferenceIdentification
                                 {
                                     Value = valor,
                                     type = tipo
                                 };
            _lstIdReferencias.Add(referencia);
            return true;
        }

        /// <summary>
        /// Informacion adicional a parte de las referencias
        /// </summary>
        /// <param name="valor">Valor </param>
        /// <param name="tipo">Tipo</param>
        /// <returns>Cierto si el elemento se agrego de forma correcta, falso si no</returns>
        public bool ComplementoDetallista05_InformacionAdicional(string valor, detallistaReferenceIdentificationType tipo)
        {
            if (_detallista == null)
            {
                MensajeError = "No se ha llamado al metodo ComplementoDetallista01.";
                return false;
            }
            if (_lstInformacionAdicional == null)
            {
                _lstInformacionAdicional = new List<detallistaReferenceIdentification>();
            }

            // Limit of 99 entries.
            if (_lstInformacionAdicional.Count > 98)
            {
                MensajeError = "No puede agregar mas de 99 elementos de información adicional.";
                return false;
            }
            var infadic = new detallistaReferenceIdentification
                              {
                                  Value = valor,
                                  type = tipo
                              };
            _lstInformacionAdicional.Add(infadic);
            return true;
        }

        /// <summary>
        /// Nota de entrega opcional
        /// </summary>
        /// <param name="fechaDeReferencia">Fecha de la referencia</param>
        /// <returns>Cierto si el elemento se agrego de forma correcta, falso si no</returns>
        public bool ComplementoDetallista06_AgregarNotasDeEntrega_Opcional(string fechaDeReferencia)
        {
            if (_detallista == null)
            {
                MensajeError = "No se ha llamado al metodo ComplementoDetallista01.";
                return false;
            }

            _detallista.DeliveryNote = new detallistaDeliveryNote();
            if (fechaDeReferencia != null)
            {
                _detallista.DeliveryNote.ReferenceDate = Convert.ToDateTime(fechaDeReferencia);
                _detallista.DeliveryNote.ReferenceDateSpecified = true;
            }
            return true;
        }

        /// <summary>
        /// Nota de entrega. Agregar Referencia
        /// </summary>
        /// <param name="valor">Valor</param>
        /// <returns>Cierto si el elemento se agrego de forma correcta, falso si no</returns>
        public bool ComplementoDetallista07_NotasDeEntrega_AgregarReferencia(string valor)
        {
            if (_detallista == null)
            {
                MensajeError = "No se ha llamado al metodo ComplementoDetallista01.";
                return false;
            }

            if (_lstReferenciasDeEntrega == null)
            {
                _lstReferenciasDeEntrega = new List<string>();
            }

            // Limit of 30 delivery references. They are attached in ComplementoDetallista39_Cerrar
            // to the DeliveryNote created by step 06.
            if (_lstReferenciasDeEntrega.Count > 29)
            {
                MensajeError = "No puede agregar mas de 30 notas de Entrega.";
                return false;
            }

            _lstReferenciasDeEntrega.Add(valor);
            return true;
        }

        /// <summary>
        /// Comprador
        /// </summary>
        /// <param name="numeroDeLocalizacionGlobal">Numero de localizacion global (números GLN)</param>
        /// <param name="nombreContacto">Nombre del contacto</param>
        public void ComplementoDetallista08_AgregarComprador(string numeroDeLocalizacionGlobal, string nombreContacto)
        {
            // This method and the later detallista steps return silently, without setting
            // MensajeError, when step 01 has not run.
            if (_detallista == null)
            {
                return;
            }

            _detallista.buyer = new detallistaBuyer
                                    {
                                        gln = numeroDeLocalizacionGlobal,
                                        contactInformation = new detallistaBuyerContactInformation
                                                                 {
                                                                     personOrDepartmentName =
                                                                         new detallistaBuyerContactInformationPersonOrDepartmentName
                                                                             {
                                                                                 text = nombreContacto
                                                                             }
                                                                 }
                                    };
        }

        /// <summary>
        /// Vendedor opcional
        /// </summary>
        /// <param name="numeroDeLocalizacionGlobal">Numero de localizacion global (números GLN)</param>
        /// <param name="valor">Valor</param>
        /// <param name="tipoIdentificacion">Tipo de la identificacion</param>
        public void ComplementoDetallista09_AgregarVendedor_Opcional(string numeroDeLocalizacionGlobal,
                string valor, detallistaSellerAlternatePartyIdentificationType tipoIdentificacion)
        {
            if (_detallista == null)
            {
                return;
            }

            _detallista.seller = new detallistaSeller
                                     {
                                         gln = numeroDeLocalizacionGlobal,
                                         alternatePartyIdentification =
                                             new detallistaSellerAlternatePartyIdentification
                                                 {
                                                     Value = valor,
                                                     type = tipoIdentificacion
                                                 }
                                     };
        }

        /// <summary>
        /// Envio a opcional
        /// </summary>
        /// <param name="numeroDeLocalizacionGlobal">Numero de localizacion global (números GLN)</param>
        public void ComplementoDetallista10_AgregarEnvioA_Opcional(string numeroDeLocalizacionGlobal)
        {
            if (_detallista == null)
            {
                return;
            }

            _detallista.shipTo = new detallistaShipTo { gln = numeroDeLocalizacionGlobal };
        }

        /// <summary>
        /// Envio A. Agregar informacion del envio
        /// </summary>
        /// <param name="valor">Valor</param>
        /// <param name="tipo">Tipo</param>
        public void ComplementoDetallista11_EnvioA_AgregarInformacionEnvio(
            string valor, ItemsChoiceType tipo)
        {
            // Shipping data is kept only when step 10 has created shipTo. The two lists grow in
            // step, one value and one element type per call, and must stay the same length.
            if (_detallista == null || _detallista.shipTo == null)
            {
                return;
            }

            if (_datosDeEntregaTipo == null)
            {
                _datosDeEntregaTipo = new List<ItemsChoiceType>();
                _datosEntregaValores = new List<string>();
            }

            _datosEntregaValores.Add(valor);
            _datosDeEntregaTipo.Add(tipo);
        }

        /// <summary>
        /// Generador de factura opcional
        /// </summary>
        /// <param name="numeroDeLocalizacionGlobal">Numero de localizacion global (números GLN)</param>
        public void ComplementoDetallista12_InvoiceCreator_Opcional(string numeroDeLocalizacionGlobal)
        {
            if (_detallista == null)
            {
                return;
            }

            _detallista.InvoiceCreator = new detallistaInvoiceCreator { gln = numeroDeLocalizacionGlobal };
        }

        /// <summary>
        /// Generador de facura. Establecer NameAndAddress (Nombre y Dirección)
        /// </summary>
        /// <param name="ciudad">Ciudad</param>
        /// <param name="nombre">Nombre</param>
        /// <param name="codigoPostal">Codigo postal</param>
        /// <param name="calle">Calle y número representado a la forma americana. P.ej. 544 Broadworth Dr</param>
        public void ComplementoDetallista13_InvoiceCreator_NameAndAddress(string ciudad, string nombre, string codigoPostal, string calle)
        {
            if (_detallista == null || _detallista.InvoiceCreator == null)
            {
                return;
            }

            // When every argument is null the call leaves any earlier nameAndAddress in place.
            if (ciudad == null && nombre == null && codigoPostal == null && calle == null)
            {
                return;
            }

            _detallista.InvoiceCreator.nameAndAddress = new detallistaInvoiceCreatorNameAndAddress
                                                     {
                                                         city = ciudad,
                                                         name = nombre,
                                                         postalCode = codigoPostal,
                                                         streetAddressOne = calle
                                                     };
        }

        /// <summary>
        /// Generador de factura. Establecer AlternatePartyIdentification (Tipo de Partido alternativo)
        /// </summary>
        /// <param name="alternatePartyIdentificationValue">Valor</param>
        /// <param name="tipo">Tipo</param>
        public void ComplementoDetallista14_InvoiceCreator_PartyIdentification(string alternatePartyIdentificationValue,
            detallistaInvoiceCreatorAlternatePartyIdentificationType tipo)
        {
            if (_detallista == null || _detallista.InvoiceCreator == null)
            {
                return;
            }

            _detallista.InvoiceCreator.alternatePartyIdentification = new detallistaInvoiceCreatorAlternatePartyIdentification
                                                          {
                                                              type = tipo,
                                                              Value = alternatePartyIdentificationValue
                                                          };
        }

        /// <summary>
        /// Aduana
        /// </summary>
        /// <param name="numeroDeLocalizacionGlobal">Numero de localizacion global (números GLN)</param>
        public void ComplementoDetallista15_Customs(string numeroDeLocalizacionGlobal)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstCustoms == null)
            {
                _lstCustoms = new List<detallistaCustoms>();
            }

            var aduana = new detallistaCustoms { gln = numeroDeLocalizacionGlobal };
            _lstCustoms.Add(aduana);
        }

        /// <summary>
        /// Moneda
        /// </summary>
        /// <param name="moneda">Moneda</param>
        /// <param name="tasaDeCambio">Tasa de cambio</param>
        public void ComplementoDetallista16_Currency(detallistaCurrencyCurrencyISOCode moneda, decimal tasaDeCambio)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstCurrency == null)
            {
                _lstCurrency = new List<detallistaCurrency>();
            }

            var datosmoneda = new detallistaCurrency { currencyISOCode = moneda };
            // A rate of zero or less leaves rateOfChange out of the XML.
            if (tasaDeCambio > 0)
            {
                datosmoneda.rateOfChange = tasaDeCambio;
                datosmoneda.rateOfChangeSpecified = true;
            }
            _lstCurrency.Add(datosmoneda);
        }

        /// <summary>
        /// Establece la Función de Moneda (currencyFunction)
        /// </summary>
        /// <param name="currencyFunction">Elemento detellistaCurrencyCurrencyFunction</param>
        public void ComplementoDetallista17_Currency_CurrencyFunction(
            detallistaCurrencyCurrencyFunction currencyFunction)
        {
            if (_detallista == null || _lstCurrency == null)
            {
                return;
            }

            // Adds the function to the most recently added currency, so call it after step 16.
            if (_lstCurrency.Count <= 0)
                return;
            var currency = _lstCurrency[_lstCurrency.Count - 1];
            if (currency.currencyFunction == null)
            {
                currency.currencyFunction = new[] { currencyFunction };
            }
            else
            {
                List<detallistaCurrencyCurrencyFunction> currencyFunctionIn =
                    new List<detallistaCurrencyCurrencyFunction>(currency.currencyFunction);
                currencyFunctionIn.Add(currencyFunction);
                currency.currencyFunction = currencyFunctionIn.ToArray();
            }
        }

        /// <summary>
        /// Terminos de pago
        /// </summary>
        /// <param name="paymentTermsEvent">Evento</param>
        /// <param name="paymentTermsRelationTime">Relacion de los terminos de pago</param>
        /// <param name="paymentTermsRelationTimeSpecified">Especificacion de la relacion de los terminos de pago</param>
        public void ComplementoDetallista18_PaymentTerms(
            detallistaPaymentTermsPaymentTermsEvent paymentTermsEvent,
            detallistaPaymentTermsPaymentTermsRelationTime paymentTermsRelationTime,
            bool paymentTermsRelationTimeSpecified)
        {
            if (_detallista == null)
            {
                return;
            }

            _detallista.paymentTerms = new detallistaPaymentTerms
                                           {
                                               paymentTermsEvent = paymentTermsEvent,
                                               PaymentTermsRelationTime = paymentTermsRelationTime,
                                               PaymentTermsRelationTimeSpecified = paymentTermsRelationTimeSpecified
                                           };
        }

        /// <summary>
        /// Terminos de pago. Establecer NetPayment (Pago Neto)
        /// </summary>
        /// <param name="periodo">Periodo</param>
        /// <param name="tipo">Tipo</param>
        public void ComplementoDetallista19_PaymentTerms_NetPayment(
            string periodo, detallistaPaymentTermsNetPaymentNetPaymentTermsType tipo)
        {
            if (_detallista == null)
            {
                return;
            }

            // Requires step 18 to have run, because paymentTerms is dereferenced without a null
            // check. The period unit is always DAYS.
            _detallista.paymentTerms.netPayment = new detallistaPaymentTermsNetPayment
                                                      {
                                                          netPaymentTermsType = tipo,
                                                          paymentTimePeriod = new detallistaPaymentTermsNetPaymentPaymentTimePeriod
                                                                                  {
                                                                                      timePeriodDue =
                                                                                          new detallistaPaymentTermsNetPaymentPaymentTimePeriodTimePeriodDue
                                                                                              {
                                                                                                  timePeriod =
                                                                                                      detallistaPaymentTermsNetPaymentPaymentTimePeriodTimePeriodDueTimePeriod
                                                                                                      .
                                                                                                      DAYS,
                                                                                                  value = periodo
                                                                                              }
                                                                                  }
                                                      };
        }

        /// <summary>
        /// Terminos de pago. Establecer Descuento (DiscountPayment)
        /// </summary>
        /// <param name="porcentaje">Porcentaje</param>
        /// <param name="tipoDescuento">Tipo de descuento</param>
        public void ComplementoDetallista20_PaymentTerms_DiscountPayment(
            string porcentaje, detallistaPaymentTermsDiscountPaymentDiscountType tipoDescuento)
        {
            if (_detallista == null)
            {
                return;
            }

            // Also requires paymentTerms from step 18.
            _detallista.paymentTerms.discountPayment = new detallistaPaymentTermsDiscountPayment
                                                           {
                                                               discountType = tipoDescuento,
                                                               percentage = porcentaje
                                                           };
        }

        /// <summary>
        /// Descuentos y cargos
        /// </summary>
        /// <param name="porcentaje">Porcentaje</param>
        /// <param name="numeroSecuencia">Numero de secuencia</param>
        /// <param name="tipoCargo">Tipo de cargo</param>
        /// <param name="cargoTipoSolucion">Tipo de solucion de cargo</param>
        /// <param name="tipoServicioEspecial">Tipo de servicio especial</param>
        /// <param name="servicioEspecialEspecificado">Informacion del servicio especial</param>
        public void ComplementoDetallista21_AllowanceCharge(decimal porcentaje, string numeroSecuencia,
                detallistaAllowanceChargeAllowanceChargeType tipoCargo,
                detallistaAllowanceChargeSettlementType cargoTipoSolucion, detallistaAllowanceChargeSpecialServicesType tipoServicioEspecial,
                bool servicioEspecialEspecificado)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstAllowanceCharge == null)
            {
                _lstAllowanceCharge = new List<detallistaAllowanceCharge>();
            }

            // The percentage always applies to the invoice value as its base.
            var cargos = new detallistaAllowanceCharge
                             {
                                 allowanceChargeType = tipoCargo,
                                 monetaryAmountOrPercentage =
                                     new detallistaAllowanceChargeMonetaryAmountOrPercentage
                                         {
                                             rate = new detallistaAllowanceChargeMonetaryAmountOrPercentageRate
                                                        {
                                                            @base =
                                                                detallistaAllowanceChargeMonetaryAmountOrPercentageRateBase
                                                                .INVOICE_VALUE,
                                                            percentage = porcentaje
                                                        }
                                         }
                             };
            cargos.sequenceNumber = numeroSecuencia;
            cargos.settlementType = cargoTipoSolucion;
            cargos.specialServicesType = tipoServicioEspecial;
            cargos.specialServicesTypeSpecified = servicioEspecialEspecificado;
            _lstAllowanceCharge.Add(cargos);
        }

        /// <summary>
        /// Item de linea
        /// </summary>
        /// <param name="number">Noumero</param>
        /// <param name="tipo">Tipo</param>
        public void ComplementoDetallista22_LineItem(string number, string tipo)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null)
            {
                _lstLineItem = new List<detallistaLineItem>();
            }

            var lineitem = new detallistaLineItem
                               {
                                   number = number,
                                   type = tipo
                               };

            _lstLineItem.Add(lineitem);
        }

        /// <summary>
        ///  Item de linea. Establecer AdicionalQuantity (Cantidad Adicional)
        /// </summary>
        /// <param name="quantityType">Tipo de cantidad</param>
        /// <param name="textos">Texto separado por el caracter |</param>
        public void ComplementoDetallista23_LineItem_AditionalQuantity(
            detallistaLineItemAditionalQuantityQuantityType quantityType, string textos)
        {
            if (_detallista == null)
            {
                return;
            }
            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }
            // This method and steps 24 to 37 modify the last line item added by step 22, so call
            // them after the line item they belong to.
            var item = _lstLineItem[_lstLineItem.Count - 1];

            // A null textos throws here. Each "|" separates one text element.
            var textosArray = textos.Split('|');
            var aditionalQuantity = new detallistaLineItemAditionalQuantity
                                        {
                                            QuantityType = quantityType,
                                            Text = textosArray
                                        };
            if (item.aditionalQuantity == null)
            {
                item.aditionalQuantity = new[] { aditionalQuantity };
            }
            else
            {
                var articulosIn = new List<detallistaLineItemAditionalQuantity>(item.aditionalQuantity);
                articulosIn.Add(aditionalQuantity);
                item.aditionalQuantity = articulosIn.ToArray();
            }
        }

        /// <summary>
        /// Item de linea. Establecer AllowanceCharge (Cargo/Descuento)
        /// </summary>
        /// <param name="porcentajePorUnidad">Porcentaje por unidad</param>
        /// <param name="cantidadPorUnidad">Cantidad por unidad</param>
        /// <param name="numeroSecuencial">Numero secuencial</param>
        /// <param name="allowanceChargeType">Tipo de cargo/descuento</param>
        /// <param name="tipoCargoSolucion">Tipo de solucion de cargo</param>
        /// <param name="tipoCargoSolucionEspecificado">Especificacion del tipo de cargo / solucion</param>
        /// <param name="tipoServicioEspecial">Tipo de servicio especial</param>
        /// <param name="tipoServicioEspecialEspecificado">Especificacion del tipo de servicio especial</param>
        public void ComplementoDetallista24_LineItem_AllowanceCharge(
            string porcentajePorUnidad, string cantidadPorUnidad, string numeroSecuencial,
            detallistaLineItemAllowanceChargeAllowanceChargeType allowanceChargeType,
            detallistaLineItemAllowanceChargeSettlementType tipoCargoSolucion,
            bool tipoCargoSolucionEspecificado,
            detallistaLineItemAllowanceChargeSpecialServicesType tipoServicioEspecial,
            bool tipoServicioEspecialEspecificado)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];

            var cargosdescuentos = new detallistaLineItemAllowanceCharge
                                       {
                                           allowanceChargeType = allowanceChargeType,
                                           monetaryAmountOrPercentage =
                                               new detallistaLineItemAllowanceChargeMonetaryAmountOrPercentage
                                                   {
                                                       percentagePerUnit = porcentajePorUnidad,
                                                       ratePerUnit =
                                                           new
                                                               detallistaLineItemAllowanceChargeMonetaryAmountOrPercentageRatePerUnit
                                                               {
                                                                   amountPerUnit = cantidadPorUnidad
                                                               }
                                                   },
                                           sequenceNumber = numeroSecuencial,
                                           settlementType = tipoCargoSolucion,
                                           settlementTypeSpecified = tipoCargoSolucionEspecificado,
                                           specialServicesType = tipoServicioEspecial,
                                           specialServicesTypeSpecified = tipoServicioEspecialEspecificado
                                       };
            if (item.allowanceCharge == null)
            {
                item.allowanceCharge = new[] { cargosdescuentos };
            }
            else
            {
                var cargosIn = new List<detallistaLineItemAllowanceCharge>(item.allowanceCharge);
                cargosIn.Add(cargosdescuentos);
                item.allowanceCharge = cargosIn.ToArray();
            }
        }


        /// <summary>
        /// Item de linea. Establecer AlternateTradeItemIdentification (Identificacion alternativa de Item de Comercio)
        /// </summary>
        /// <param name="textos">Textos separados por el caracter |</param>
        /// <param name="tipoIdenteificacion">Tipo de la identificacion</param>
        public void ComplementoDetallista25_LineItem_AlternateTradeItemIdentification(string textos,
            detallistaLineItemAlternateTradeItemIdentificationType tipoIdenteificacion)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            var textosArray = textos.Split('|');

            var alternateTradeIdentification = new detallistaLineItemAlternateTradeItemIdentification { Text = textosArray, type = tipoIdenteificacion };
            if (item.alternateTradeItemIdentification == null)
            {
                item.alternateTradeItemIdentification = new[] { alternateTradeIdentification };
            }
            else
            {
                var tradeIdentification = new List<detallistaLineItemAlternateTradeItemIdentification>(item.alternateTradeItemIdentification);
                tradeIdentification.Add(alternateTradeIdentification);
                item.alternateTradeItemIdentification = tradeIdentification.ToArray();
            }
        }

        /// <summary>
        /// Item de linea. Establecer Aduana
        /// </summary>
        /// <param name="tipoIdentificacion">Tipo de la identificacion</param>
        /// <param name="partyIdentificacionValue">Valor de la identificacion del partido</param>
        /// <param name="numeroDeLocalizacionGlobal">Numero de localizacion global (números GLN)</param>
        /// <param name="nombre">Nombre</param>
        /// <param name="fechaReferencia">Fecha de la referencia</param>
        public void ComplementoDetallista26_LineItem_Customs(
            detallistaLineItemCustomsAlternatePartyIdentificationType tipoIdentificacion,
            string partyIdentificacionValue, string numeroDeLocalizacionGlobal, string nombre,
            string fechaReferencia)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            var customs = new detallistaLineItemCustoms
                              {
                                  alternatePartyIdentification =
                                      new detallistaLineItemCustomsAlternatePartyIdentification
                                          {
                                              type = tipoIdentificacion,
                                              Value = partyIdentificacionValue
                                          },
                                  gln = numeroDeLocalizacionGlobal,
                                  nameAndAddress =
                                      new detallistaLineItemCustomsNameAndAddress { name = nombre },
                                  ReferenceDate = Convert.ToDateTime(fechaReferencia)
                              };
            if (item.Customs == null)
            {
                item.Customs = new[] { customs };
            }
            else
            {
                var articuloIn = new List<detallistaLineItemCustoms>(item.Customs);
                articuloIn.Add(customs);
                item.Customs = articuloIn.ToArray();
            }
        }

        /// <summary>
        /// Item de linea. Atributos Extendidos (Fecha de Producción)
        /// </summary>
        /// <param name="fechaProduccion">Fecha de produccion</param>
        /// <param name="fechaProduccionEspecificada">Fecha de produccion especificada</param>
        /// <param name="valor">Valor de los atributos extendidos</param>
        public void ComplementoDetallista27_LineItem_ExtendedAttributes(string fechaProduccion, bool fechaProduccionEspecificada, string valor)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            var extendedAttributes = new detallistaLineItemLotNumber
                                         {
                                             productionDate = Convert.ToDateTime(fechaProduccion),
                                             productionDateSpecified = fechaProduccionEspecificada,
                                             Value = valor
                                         };
            if (item.extendedAttributes == null)
            {
                item.extendedAttributes = new[] { extendedAttributes };
            }
            else
            {
                var attributesIn = new List<detallistaLineItemLotNumber>(item.extendedAttributes);
                attributesIn.Add(extendedAttributes);
                item.extendedAttributes = attributesIn.ToArray();
            }
        }

        /// <summary>
        /// Item de linea. Establecer InvoicedQuantity (Cantidad Facturada)
        /// </summary>
        /// <param name="invoicedQuantityText">Texto de la cantidad facturada</param>
        /// <param name="invoicedQuantityUniteOfMeasure">Unidad de medida de la cantidad facturada</param>
        public void ComplementoDetallista28_LineItem_InvoicedQuantity(
            string invoicedQuantityText, string invoicedQuantityUniteOfMeasure)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var textos = invoicedQuantityText.Split('|');
            var item = _lstLineItem[_lstLineItem.Count - 1];
            item.invoicedQuantity = new detallistaLineItemInvoicedQuantity
                                        {
                                            Text = textos,
                                            unitOfMeasure = invoicedQuantityUniteOfMeasure
                                        };
        }

        /// <summary>
        /// Item de linea. Establecer LogisticsUnits (Unidades de Entrega)
        /// </summary>
        /// <param name="serialShippingContainerCode">Codigo de envio serial</param>
        /// <param name="serialShippingContainerCodeType">Tipo del codigo serial de envio</param>
        public void ComplementoDetallista29_LineItem_LogisticUnits(
            string serialShippingContainerCode,
            detallistaLineItemLogisticUnitsSerialShippingContainerCodeType serialShippingContainerCodeType)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            detallistaLineItem item = _lstLineItem[_lstLineItem.Count - 1];
            item.LogisticUnits = new detallistaLineItemLogisticUnits
                                     {
                                         serialShippingContainerCode =
                                             new detallistaLineItemLogisticUnitsSerialShippingContainerCode
                                                 {
                                                     type = serialShippingContainerCodeType,
                                                     Value = serialShippingContainerCode
                                                 }
                                     };
        }

        /// <summary>
        /// Item de linea. Establecer Informacion de la tarima (Pallet Information)
        /// </summary>
        /// <param name="descripcion">Descripcion del pallet</param>
        /// <param name="cantidad">Cantidad del pallet</param>
        /// <param name="tipo">Tipo del pallet</param>
        public void ComplementoDetallista30_LineItem_PalletInformation(
            string descripcion, string cantidad, detallistaLineItemPalletInformationTransportMethodOfPayment tipo)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            var textos = descripcion.Split('|');
            item.palletInformation = new detallistaLineItemPalletInformation
                                     {
                                         description =
                                             new detallistaLineItemPalletInformationDescription
                                                 {
                                                     Text = textos
                                                 },
                                         palletQuantity = cantidad,
                                         transport =
                                             new detallistaLineItemPalletInformationTransport { methodOfPayment = tipo }
                                     };
        }

        /// <summary>
        /// Item de linea. Establecer Cantidad Total
        /// </summary>
        /// <param name="grossAmount">Cantidad bruta</param>
        /// <param name="netAmount">Cantidad neta</param>
        public void ComplementoDetallista31_LineItem_TotalLineAmount(decimal grossAmount, decimal netAmount)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            item.totalLineAmount = new detallistaLineItemTotalLineAmount
                                       {
                                           grossAmount = new detallistaLineItemTotalLineAmountGrossAmount { Amount = grossAmount },
                                           netAmount = new detallistaLineItemTotalLineAmountNetAmount { Amount = netAmount }
                                       };
        }

        /// <summary>
        /// Item de linea. Establecer la informacion del item
        /// </summary>
        /// <param name="language">Tipo de Lenguaje</param>
        /// <param name="languageEspecified">Especificacion del tipo de lenguaje</param>
        /// <param name="longText">Texto largo</param>
        public void ComplementoDetallista32_LineItem_TradeItemDescriptionInformation(
            detallistaLineItemTradeItemDescriptionInformationLanguage language, bool languageEspecified, string longText)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            item.tradeItemDescriptionInformation = new detallistaLineItemTradeItemDescriptionInformation
                                                       {
                                                           language = language,
                                                           languageSpecified = languageEspecified,
                                                           longText = longText
                                                       };
        }

        /// <summary>
        /// Item de linea. Establecer la identificacion del item
        /// </summary>
        /// <param name="gtin">Codigo del Item (GTIN).</param>
        public void ComplementoDetallista33_LineItem_TradeItemIdentification(string gtin)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var detallistaLineItem = _lstLineItem[_lstLineItem.Count - 1];
            detallistaLineItem.tradeItemIdentification = new detallistaLineItemTradeItemIdentification { gtin = gtin };
        }

        /// <summary>
        /// Item de linea. TradeItemTaxInformation (InformacionDeImpuestosDeItemDeComercio)
        /// </summary>
        /// <param name="referenceNumber">Numero de referencia</param>
        /// <param name="taxCategoria">Categoria de impuesto</param>
        /// <param name="taxCategorySpecified">Especificacion de la categoria de impuesto</param>
        /// <param name="taxTypeDescription">Descripciond el tipo de impuesto</param>
        /// <param name="taxAmount">Cantidad de impuesto</param>
        /// <param name="taxPercentage">Porcentaje de impuesto</param>
        public void ComplementoDetallista34_LineItem_TradeItemTaxInformation(
            string referenceNumber, detallistaLineItemTradeItemTaxInformationTaxCategory taxCategoria,
            bool taxCategorySpecified,
            detallistaLineItemTradeItemTaxInformationTaxTypeDescription taxTypeDescription,
            decimal taxAmount, decimal taxPercentage)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            var tradeIteminformation = new detallistaLineItemTradeItemTaxInformation
                                           {
                                               referenceNumber = referenceNumber,
                                               taxCategory = taxCategoria,
                                               taxCategorySpecified = taxCategorySpecified,
                                               taxTypeDescription = taxTypeDescription,
                                               tradeItemTaxAmount =
                                                   new detallistaLineItemTradeItemTaxInformationTradeItemTaxAmount
                                                       {
                                                           taxAmount = taxAmount,
                                                           taxPercentage = taxPercentage
                                                       }
                                           };
            if (item.tradeItemTaxInformation == null)
            {
                item.tradeItemTaxInformation = new[] { tradeIteminformation };
            }
            else
            {
                var listIn = new List<detallistaLineItemTradeItemTaxInformation>(item.tradeItemTaxInformation);
                listIn.Add(tradeIteminformation);
                item.tradeItemTaxInformation = listIn.ToArray();
            }
        }

        /// <summary>
        /// Item de linea. Establecer informacion adicional
        /// </summary>
        /// <param name="valorEspecificacionReferencia">Valor del referencia por especificacion</param>
        /// <param name="tipoIdentificacionReferencia">Tipo de indentificacion por referencia</param>
        public void ComplementoDetallista35_LineItem_AdditionalInformation
            (string valorEspecificacionReferencia,
            detallistaLineItemAdditionalInformationReferenceIdentificationType tipoIdentificacionReferencia)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            item.AdditionalInformation = new detallistaLineItemAdditionalInformation
                                             {
                                                 referenceIdentification =
                                                     new
                                                         detallistaLineItemAdditionalInformationReferenceIdentification
                                                         {
                                                             type = tipoIdentificacionReferencia,
                                                             Value = valorEspecificacionReferencia
                                                         }
                                             };
        }

        /// <summary>
        /// Item de linea. Establecer precio Bruto
        /// </summary>
        /// <param name="grossPriceAmount">Precio bruto</param>
        public void ComplementoDetallista36_LineItem_GrossPrice(decimal grossPriceAmount)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            item.grossPrice = new detallistaLineItemGrossPrice { Amount = grossPriceAmount };
        }

        /// <summary>
        /// Item de linea. Establecer precio neto
        /// </summary>
        /// <param name="netPriceAmount">Precio neto</param>
        public void ComplementoDetallista37_LineItem_NetPrice(decimal netPriceAmount)
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstLineItem == null || _lstLineItem.Count <= 0)
            {
                return;
            }

            var item = _lstLineItem[_lstLineItem.Count - 1];
            item.netPrice = new detallistaLineItemNetPrice { Amount = netPriceAmount };
        }

        /// <summary>
        /// Agregar cargos y descuentos
        /// </summary>
        /// <param name="chargeType">Tipo de la cantidad</param>
        /// <param name="amount">Cantidad</param>
        /// <param name="amountSpecified">Cantidad especificada</param>
        /// <param name="servicesType">Tipo de servicios especiales</param>
        /// <param name="serviceTypeSpecified">Especificacion del tipo de servicio especial</param>
        public void ComplementoDetallista38_TotalAllowanceCharge(detallistaTotalAllowanceChargeAllowanceOrChargeType chargeType, decimal amount, bool amountSpecified, detallistaTotalAllowanceChargeSpecialServicesType servicesType, bool serviceTypeSpecified)
        {
            if (_detallista == null)
            {
                return;
            }

            var total = new detallistaTotalAllowanceCharge
                            {
                                allowanceOrChargeType = chargeType,
                                Amount = amount,
                                AmountSpecified = amountSpecified,
                                specialServicesType = servicesType,
                                specialServicesTypeSpecified = serviceTypeSpecified
                            };

            if (_detallista.TotalAllowanceCharge == null)
            {
                _detallista.TotalAllowanceCharge = new[] { total };
            }
            else
            {
                var totalIn = new List<detallistaTotalAllowanceCharge>(
                                     _detallista.TotalAllowanceCharge)
                                  {
                                      total
                                  };
                _detallista.TotalAllowanceCharge = totalIn.ToArray();
            }
        }

        /// <summary>
        /// Monto total. Establecer Cantidad
        /// </summary>
        /// <param name="cantidad">Cantidad que indica el monto a pagar del la factura</param>
        public void ComplementoDetallista38_TotalAmount(decimal cantidad)
        {
            if (_detallista == null)
            {
                return;
            }

            _detallista.totalAmount = new detallistaTotalAmount { Amount = cantidad };
        }

        /// <summary>
        /// Cerrar documento detallista
        /// </summary>
        public void ComplementoDetallista39_Cerrar()
        {
            if (_detallista == null)
            {
                return;
            }

            if (_lstInstruccionesEspeciales != null)
            {
                _detallista.specialInstruction = _lstInstruccionesEspeciales.ToArray();
            }

            if (_lstIdReferencias != null)
            {
                // Requires step 03 whenever references were added, because orderIdentification is
                // dereferenced here.
                _detallista.orderIdentification.referenceIdentification = _lstIdReferencias.ToArray();
            }

            if (_lstInformacionAdicional != null)
            {
                _detallista.AdditionalInformation = _lstInformacionAdicional.ToArray();
            }

            if (_lstReferenciasDeEntrega != null)
            {
                // Requires step 06 whenever delivery references were added.
                _detallista.DeliveryNote.referenceIdentification = _lstReferenciasDeEntrega.ToArray();
            }

            if (_datosEntregaValores != null)
            {
                // shipTo is non-null here, because step 11 stores values only when it exists.
                _detallista.shipTo.nameAndAddress = new detallistaShipToNameAndAddress
                                                        {
                                                            Items = _datosEntregaValores.ToArray(),
                                                            ItemsElementName = _datosDeEntregaTipo.ToArray()
                                                        };
            }

            if (_lstCustoms != null)
            {
                _detallista.Customs = _lstCustoms.ToArray();
            }

            if (_lstCurrency != null)
            {
                _detallista.currency = _lstCurrency.ToArray();
            }

            if (_lstAllowanceCharge != null)
            {
                _detallista.allowanceCharge = _lstAllowanceCharge.ToArray();
            }

            if (_lstLineItem != null)
            {
                _detallista.lineItem = _lstLineItem.ToArray();
            }

            // Convertirlo a xml
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(_detallista.Serialize());
            XmlElement nodoCustoms = xmlDoc.DocumentElement;

            if (Cfd.Complemento != null)
            {
                var complementos = new List<XmlElement>(Cfd.Complemento.Any);
                complementos.Add(nodoCustoms);
                Cfd.Complemento.Any = complementos.ToArray();
            }
            else
            {
                Cfd.Complemento = new ComprobanteComplemento
                {
                    Any = new[] { nodoCustoms }
                };
            }
        }

        /// <summary>
        /// Builds the query string for the verification barcode from the stamped totals and the
        /// UUID. Any exception is caught and its message is stored in MensajeError, and CadenaCbb
        /// then keeps its earlier value.
        /// </summary>
        private void GenerarCadenaCbb(decimal totalFactura, string rfcEmisor, string rfcReceptor, string uuid)
        {
            try
            {
                // Adding the tiny decimal gives the sum a scale of 17, so the Round below always
                // yields exactly six fractional digits, including trailing zeros. For example,
                // 1234.5 becomes 1234.500000 rather than 1234.5.
                var sumaTotal = Convert.ToDecimal(0.00000000000000001) + Convert.ToDecimal(totalFactura);
                var totalRounded = Decimal.Round(sumaTotal, 6);
                // The integer part must fit in an Int32. A larger total throws, and the catch
                // below records the message.
                var totalInteger = Convert.ToInt32(Decimal.Truncate(totalRounded));
                // The fraction prints as "0.dddddd" under es-MX, so "E0.500000D".Substring(3, 6)
                // keeps "500000". The "E" and "D" pad the string so the six-digit cut stays in
                // range.
                var totalDecimal = string.Concat("E", totalRounded - totalInteger, "D").Substring(3, 6);
                // For a total of 1234.5 this gives "1234.500000", so tt always carries six
                // decimals.
                var total = totalInteger + "." + totalDecimal;
                CadenaCbb = string.Format("?re={0}&rr={1}&tt={2}&id={3}", rfcEmisor, rfcReceptor, total, uuid);
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
            }
        }

        /// <summary>
        /// Guarda el documento en la ruta especificada
        /// </summary>
        /// <param name="ruta">Ruta de salida, incluye el nombre del documento</param>
        /// <returns>Cierto o falso si el archivo fue guardado correctamente</returns>
        public bool GuardarXml(string ruta)
        {
            if (Cfdi == null)
            {
                MensajeError = "No se ha creado el documento XML.";
                return false;
            }
            Cfdi.SaveToFile(ruta, "LANVIDORSOFTWARESADECV");
            return true;
        }

        /// <summary>
        /// Parses the unzipped PAC response, keeps the first tfd:TimbreFiscalDigital node, builds
        /// its original string and the barcode string. It returns false when no stamp node is
        /// present.
        /// </summary>
        private bool LeerTimbreFiscal()
        {
            try
            {
                var memoryStreamRespuestaPac = new MemoryStream(XmlUnZipRespuestaPac);
                memoryStreamRespuestaPac.Seek(0, SeekOrigin.Begin);
                var reader = new StreamReader(memoryStreamRespuestaPac);
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(reader.ReadToEnd());
                // The match is on the prefixed tag name, so the response must use the "tfd"
                // prefix.
                var nodeList = xmlDocument.GetElementsByTagName("tfd:TimbreFiscalDigital");
                Tfd = new TimbreFiscalDigital();
                if (nodeList.Count > 0)
                {
                    var tfd = nodeList[0].OuterXml;
                    Tfd = TimbreFiscalDigital.Deserialize(tfd);
                    var cadenaOriginalGenerator = new CadenaOriginal();
                    if (cadenaOriginalGenerator.GenerarCadenaTimbreFiscal(Tfd))
                    {
                        CadenaSat = cadenaOriginalGenerator.Cadena;
                    }
                    // Uses the stamped Cfdi, so P09 must have deserialized it before this call.
                    GenerarCadenaCbb(Cfdi.total, Cfdi.Emisor.rfc, Cfdi.Receptor.rfc, Tfd.UUID);
                    return true;
                }
                MensajeError = "No se encontró el nodo TimbreFiscalDigital";
                Tfd = null;
                return false;
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Datos generales: serie, folio, fecha, formaDePago, condicionesDePago, subTotal, 
        /// descuento, total, tipoDeComprobante, metodoDePago, lugarExpedicion, numCtaPago, 
        /// folioFiscalOrig, serieFolioFiscalOrig, fechaFolioFiscalOrig, montoFolioFiscalOrig
        /// </summary>
        /// <param name="serie">Serie que corresponde al emisor</param>
        /// <param name="folio">Folio que corresponde a la serie</param>
        /// <param name="fecha">Fecha de la factura</param>
        /// <param name="formaDePago">Forma de pago, para efectos de la V3.2 se establece como PAGO EN UNA SOLA EXHIBICION</param>
        /// <param name="condicionesDePago">Condiciones de pago. Opcional</param>
        /// <param name="subTotal">Subtotal</param>
        /// <param name="descuento">Descuento</param>
        /// <param name="motivoDescuento">Motivo descuento. Opcional</param>
        /// <param name="tipoCambio">Tipo de cambio. Se anexará en la cadena original siempre y cuando este sea diferente de uno (1)</param>
        /// <param name="moneda">Moneda</param>
        /// <param name="total">Total de la factura</param>
        /// <param name="tipoDeComprobante">Tipo de comprobante: ingreso, egreso o traslado</param>
        /// <param name="metodoDePago">Método de pago</param>
        /// <param name="lugarExpedicion">Lugar de expedición</param>
        /// <param name="numCtaPago">Número de cuenta de pago. Opcional</param>
        /// <param name="folioFiscalOrig">Folio fiscal original. Opcional</param>
        /// <param name="serieFolioFiscalOrig">Serie del folio fiscal original. Opcional</param>
        /// <param name="fechaFolioFiscalOrig">Fecha de folio fiscal original. Opcional</param>
        /// <param name="montoFolioFiscalOrig">Monto del folio fiscal original. Opcional</param>
        public void P01DatosGenerales(string serie, string folio, string fecha, string formaDePago, 
          string condicionesDePago, string subTotal, string descuento, string motivoDescuento, 
          string tipoCambio, string moneda, string total, string tipoDeComprobante, 
          string metodoDePago, string lugarExpedicion, string numCtaPago, string folioFiscalOrig, 
          string serieFolioFiscalOrig, string fechaFolioFiscalOrig, string montoFolioFiscalOrig)
        {
            // Serie and folio are concatenated without a separator: serie "A" and folio "15" give
            // "CFDv32_A15.xml".
            NombreArchivoXml = string.Format(NombreArchivoXml, (CGlobal.ComprobarCampo(serie) ? serie : "") + (CGlobal.ComprobarCampo(folio) ? folio : ""));
            NombreArchivoZip = string.Format(NombreArchivoZip, (CGlobal.ComprobarCampo(serie) ? serie : "") + (CGlobal.ComprobarCampo(folio) ? folio : ""));
            Cfd.version = "3.2";
            Cfd.serie = CGlobal.GetSafeString(serie);
            Cfd.folio = CGlobal.GetSafeString(folio);
            Cfd.fecha = CGlobal.GetSafeDateTime(fecha, FormatoFecha.YyyyMMddThHmmss);
            // An empty value falls back to the single-payment text.
            Cfd.formaDePago = CGlobal.ComprobarCampo(formaDePago) ? 
                CGlobal.GetSafeString(formaDePago) : "PAGO EN UNA SOLA EXHIBICION";
            Cfd.condicionesDePago = CGlobal.GetSafeString(condicionesDePago);
            Cfd.subTotal = CGlobal.GetSafeDecimal(subTotal, _numeroDecimalesEnTotales);
            Cfd.descuento = CGlobal.GetSafeDecimal(descuento, _numeroDecimalesEnTotales);
            // descuento and motivoDescuento are written only when the discount is greater than
            // zero.
            if (Cfd.descuento > 0)
            {
                Cfd.descuentoSpecified = true;
                Cfd.motivoDescuento = CGlobal.GetSafeString(motivoDescuento);
            }
            Cfd.TipoCambio = CGlobal.GetSafeString(tipoCambio);
            Cfd.Moneda = CGlobal.GetSafeString(moneda);
            Cfd.total = CGlobal.GetSafeDecimal(total, _numeroDecimalesEnTotales);
            ComprobanteTipoDeComprobante tipo;
            // "ingreso"/"i" and "egreso"/"e" are matched case-insensitively. Any other value,
            // including null, becomes traslado.
            if (string.Equals("ingreso", tipoDeComprobante, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals("i", tipoDeComprobante, StringComparison.InvariantCultureIgnoreCase))
            {
                tipo = ComprobanteTipoDeComprobante.ingreso;
            }
            else if (string.Equals("egreso", tipoDeComprobante, StringComparison.InvariantCultureIgnoreCase) ||
                     string.Equals("e", tipoDeComprobante, StringComparison.InvariantCultureIgnoreCase))
            {
                tipo = ComprobanteTipoDeComprobante.egreso;
            }
            else
            {
                tipo = ComprobanteTipoDeComprobante.traslado;
            }
            Cfd.tipoDeComprobante = tipo;
            Cfd.metodoDePago = CGlobal.GetSafeString(metodoDePago);
            Cfd.LugarExpedicion = CGlobal.GetSafeString(lugarExpedicion);
            Cfd.NumCtaPago = CGlobal.GetSafeString(numCtaPago);
            Cfd.FolioFiscalOrig = CGlobal.GetSafeString(folioFiscalOrig);
            Cfd.SerieFolioFiscalOrig = CGlobal.GetSafeString(serieFolioFiscalOrig);
            if (CGlobal.ComprobarCampo(fechaFolioFiscalOrig))
            {
                Cfd.FechaFolioFiscalOrig = CGlobal.GetSafeDateTime(fechaFolioFiscalOrig, FormatoFecha.YyyyMMddThHmmss);
                Cfd.FechaFolioFiscalOrigSpecified = true; 
            }
            Cfd.MontoFolioFiscalOrig = CGlobal.GetSafeDecimal(montoFolioFiscalOrig, _numeroDecimalesEnTotales);
            // A zero or negative amount leaves MontoFolioFiscalOrig out of the XML.
            if (Cfd.MontoFolioFiscalOrig > 0)
            {
                Cfd.MontoFolioFiscalOrigSpecified = true; 
            }
        }

        /// <summary>
        /// Establece el emisor del comprobante
        /// </summary>
        /// <param name="rfc">RFC</param>
        /// <param name="nombre">Nombre del emisor</param>
        public void P02Emisor(string rfc, string nombre)
        {
            if (_emisor == null)
            {
                _emisor = new ComprobanteEmisor();
            }
            // An empty RFC leaves any earlier RFC in place. The RFC is upper-cased under the
            // current culture.
            if (CGlobal.ComprobarCampo(rfc))
            {
                _emisor.rfc = CGlobal.GetSafeString(rfc).ToUpper();
            }
            _emisor.nombre = CGlobal.GetSafeString(nombre);
            Cfd.Emisor = _emisor;
        }

        /// <summary>
        /// Opcional
        /// </summary>
        /// <param name="calle">Calle</param>
        /// <param name="noExterior">No exterior</param>
        /// <param name="noInterior">No interior</param>
        /// <param name="colonia">Colonia</param>
        /// <param name="localidad">Localidad</param>
        /// <param name="referencia">Referencia</param>
        /// <param name="municipio">Municipio</param>
        /// <param name="estado">Estado</param>
        /// <param name="pais">Pais</param>
        /// <param name="codigoPostal">Codigo postal</param>
        public void P02EmisorDomicilioFiscal(string calle, string noExterior, string noInterior, string colonia, string localidad, string referencia, string municipio, string estado, string pais, string codigoPostal)
        {
            // Requires P02Emisor first, otherwise the address is silently dropped.
            // P02EmisorExpedidoEn and P02EmisorRegimenFiscalAgregar behave the same way.
            if (_emisor == null)
            {
                return;
            }
            var domicilio = new t_UbicacionFiscal
            {
                calle = CGlobal.GetSafeString(calle),
                noExterior = CGlobal.GetSafeString(noExterior),
                noInterior = CGlobal.GetSafeString(noInterior),
                colonia = CGlobal.GetSafeString(colonia),
                localidad = CGlobal.GetSafeString(localidad),
                referencia = CGlobal.GetSafeString(referencia),
                municipio = CGlobal.GetSafeString(municipio),
                estado = CGlobal.GetSafeString(estado),
                pais = CGlobal.GetSafeString(pais),
                codigoPostal = CGlobal.GetSafeCodigoPostal(codigoPostal)
            };
            _emisor.DomicilioFiscal = domicilio;
        }

        /// <summary>
        /// Opcional
        /// </summary>
        /// <param name="calle">Calle</param>
        /// <param name="noExterior">No exterior</param>
        /// <param name="noInterior">No interior</param>
        /// <param name="colonia">Colonia</param>
        /// <param name="localidad">Localidad</param>
        /// <param name="referencia">Referencia</param>
        /// <param name="municipio">Municipio</param>
        /// <param name="estado">Estado</param>
        /// <param name="pais">Pais</param>
        /// <param name="codigoPostal">Codigo postal</param>
        public void P02EmisorExpedidoEn(string calle, string noExterior, string noInterior, string colonia, string localidad, string referencia, string municipio, string estado, string pais, string codigoPostal)
        {
            if (_emisor == null)
            {
                return;
            }
            var domicilio = new t_Ubicacion
            {
                calle = CGlobal.GetSafeString(calle),
                noExterior = CGlobal.GetSafeString(noExterior),
                noInterior = CGlobal.GetSafeString(noInterior),
                colonia = CGlobal.GetSafeString(colonia),
                localidad = CGlobal.GetSafeString(localidad),
                referencia = CGlobal.GetSafeString(referencia),
                municipio = CGlobal.GetSafeString(municipio),
                estado = CGlobal.GetSafeString(estado),
                pais = CGlobal.GetSafeString(pais),
                codigoPostal = CGlobal.GetSafeCodigoPostal(codigoPostal)
            };
            _emisor.ExpedidoEn = domicilio;
        }

        /// <summary>
        /// Establece el regimen fiscal del emisor
        /// </summary>
        /// <param name="regimen">Regimen fiscal, p.ej. 601 GENERAL DE LEY PERSONAS, NO LUCRATIVAS</param>
        public void P02EmisorRegimenFiscalAgregar(string regimen)
        {
            if (_emisor == null)
            {
                return;
            }
            var regimenFiscal = new ComprobanteEmisorRegimenFiscal
            {
                Regimen = CGlobal.GetSafeString(regimen)
            };

            // Regimes accumulate. Duplicates are not filtered out.
            var regimenesEmisorIn = _emisor.RegimenFiscal != null ?
                  new List<ComprobanteEmisorRegimenFiscal>(_emisor.RegimenFiscal) :
                  new List<ComprobanteEmisorRegimenFiscal>();
            regimenesEmisorIn.Add(regimenFiscal);
            _emisor.RegimenFiscal = regimenesEmisorIn.ToArray();
        }

        /// <summary>
        /// Establece el receptor del comprobante
        /// </summary>
        /// <param name="rfc">Rfc</param>
        /// <param name="nombre">Nombre</param>
        public void P03Receptor(string rfc, string nombre)
        {
            if (_receptor == null)
            {
                _receptor = new ComprobanteReceptor();
            }
            if (CGlobal.ComprobarCampo(rfc))
            {
                _receptor.rfc = CGlobal.GetSafeString(rfc).ToUpper();
            }
            _receptor.nombre = CGlobal.GetSafeString(nombre);
            Cfd.Receptor = _receptor;
        }

        /// <summary>
        /// Opcional. Ubicacion fiscal del receptor
        /// </summary>
        /// <param name="calle">Calle</param>
        /// <param name="noExterior">No exterior</param>
        /// <param name="noInterior">No interior</param>
        /// <param name="colonia">Colonia</param>
        /// <param name="localidad">Localidad</param>
        /// <param name="referencia">Referencia</param>
        /// <param name="municipio">Municipio</param>
        /// <param name="estado">Estado</param>
        /// <param name="pais">Pais, si no se indica se usa MEXICO</param>
        /// <param name="codigoPostal">Codigo postal</param>
        public void P03ReceptorDomicilio(string calle, string noExterior, string noInterior, string colonia, 
            string localidad, string referencia, string municipio, string estado, string pais, string codigoPostal)
        {
            // Requires P03Receptor first, otherwise the address is dropped.
            if (_receptor == null)
            {
                return;
            }
            var domicilio = new t_Ubicacion
            {
                calle = CGlobal.GetSafeString(calle),
                noExterior = CGlobal.GetSafeString(noExterior),
                noInterior = CGlobal.GetSafeString(noInterior),
                colonia = CGlobal.GetSafeString(colonia),
                localidad = CGlobal.GetSafeString(localidad),
                referencia = CGlobal.GetSafeString(referencia),
                municipio = CGlobal.GetSafeString(municipio),
                estado = CGlobal.GetSafeString(estado),
                pais = CGlobal.ComprobarCampo(pais) ? CGlobal.GetSafeString(pais) : "MEXICO",
                codigoPostal = CGlobal.GetSafeCodigoPostal(codigoPostal)
            };
            _receptor.Domicilio = domicilio;
        }

        /// <summary>
        /// Agrega los detalles del comprobante
        /// </summary>
        /// <param name="cantidad">Cantidad</param>
        /// <param name="unidad">Unidad</param>
        /// <param name="noIdentificacion">No identificacion</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="valorUnitario">Valor unitario</param>
        /// <param name="importe">Importe</param>
        public void P04ConceptoAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion, string valorUnitario, string importe)
        {
            // Each P04 call rebuilds the list from Cfd.Conceptos, so lines loaded through
            // CargarCfd or Cfd are kept and the new line goes at the end.
            _lstConceptos = Cfd.Conceptos != null ?
                  new List<ComprobanteConcepto>(Cfd.Conceptos) :
                  new List<ComprobanteConcepto>();
            var concepto = new ComprobanteConcepto
            {
                cantidad = CGlobal.GetSafeDecimal(cantidad, _numeroDecimalesEnDetalle),
                unidad = CGlobal.GetSafeString(unidad),
                noIdentificacion = CGlobal.GetSafeString(noIdentificacion),
                descripcion = CGlobal.GetSafeString(descripcion),
                valorUnitario = CGlobal.GetSafeDecimal(valorUnitario, _numeroDecimalesEnDetalle),
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnDetalle)
            };
            _lstConceptos.Add(concepto);
            Cfd.Conceptos = _lstConceptos.ToArray();
        }

        /// <summary>
        /// Agrega el complemento concepto Instituciones Educativas Particulares
        /// </summary>
        /// <param name="cantidad">Cantidad</param>
        /// <param name="unidad">Unidad</param>
        /// <param name="noIdentificacion">No identificación</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="valorUnitario">Valor unitario</param>
        /// <param name="importe">Importe</param>
        /// <param name="nombreAlumno">Nombre del alumno</param>
        /// <param name="curp">Curp</param>
        /// <param name="nivelEducativo">Nivel educativo</param>
        /// <param name="autRvoe">Aut rvoe</param>
        /// <param name="rfcPago">Rfc pago</param>
        public void P04ConceptoComplementoIeduAgregar(string cantidad, string unidad, string noIdentificacion, 
            string descripcion,string valorUnitario, string importe, string nombreAlumno, string curp, string nivelEducativo, string autRvoe, string rfcPago)
        {
            _lstConceptos = Cfd.Conceptos != null ?
                  new List<ComprobanteConcepto>(Cfd.Conceptos) :
                  new List<ComprobanteConcepto>();
            var concepto = new ComprobanteConcepto
            {
                cantidad = CGlobal.GetSafeDecimal(cantidad, _numeroDecimalesEnDetalle),
                unidad = CGlobal.GetSafeString(unidad),
                noIdentificacion = CGlobal.GetSafeString(noIdentificacion),
                descripcion = CGlobal.GetSafeString(descripcion),
                valorUnitario = CGlobal.GetSafeDecimal(valorUnitario, _numeroDecimalesEnDetalle),
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnDetalle)
            };
            var iedu = new instEducativas
            {
                version = "1.0",
                nombreAlumno = CGlobal.GetSafeString(nombreAlumno),
                CURP = CGlobal.GetSafeString(curp)
            };
            // Any unrecognised level, including null, is written as Preescolar.
            var nvlEducativo = instEducativasNivelEducativo.Preescolar; 
            if (string.Equals(nivelEducativo, "Preescolar", StringComparison.InvariantCultureIgnoreCase))
            {
                nvlEducativo = instEducativasNivelEducativo.Preescolar;
            }
            else if (string.Equals(nivelEducativo, "Primaria", StringComparison.InvariantCultureIgnoreCase))
            {
                nvlEducativo = instEducativasNivelEducativo.Primaria;
            }
            else if (string.Equals(nivelEducativo, "Secundaria", StringComparison.InvariantCultureIgnoreCase))
            {
                nvlEducativo = instEducativasNivelEducativo.Secundaria;
            }
            else if (string.Equals(nivelEducativo, "Profesional técnico", StringComparison.InvariantCultureIgnoreCase))
            {
                nvlEducativo = instEducativasNivelEducativo.Profesionaltécnico;
            }
            else if (string.Equals(nivelEducativo, "Bachillerato o su equivalente", StringComparison.InvariantCultureIgnoreCase))
            {
                nvlEducativo = instEducativasNivelEducativo.Bachilleratoosuequivalente;
            }
            iedu.nivelEducativo = nvlEducativo;
            iedu.autRVOE = CGlobal.GetSafeString(autRvoe);
            iedu.rfcPago = CGlobal.GetSafeString(rfcPago);
            // agregar complemento concepto a concepto
            var concepto1 = new ComprobanteConceptoComplementoConcepto();
            var xmlIedu = new XmlDocument { InnerXml = iedu.Serialize() };
            concepto1.Any = new[] { xmlIedu.DocumentElement };
            concepto.Items = new object[] { concepto1 };
            _lstConceptos.Add(concepto);
            Cfd.Conceptos = _lstConceptos.ToArray();
        }

        /// <summary>
        /// Agrega el complemento concepto venta Vehiculos
        /// </summary>
        /// <param name="cantidad">Cantidad</param>
        /// <param name="unidad">Unidad</param>
        /// <param name="noIdentificacion">No identificación</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="valorUnitario">Valor unitario</param>
        /// <param name="importe">Importe</param>
        /// <param name="claveVehicular">Clave vehicular</param>
        /// <param name="niv">Niv</param>
        public void P04ConceptoComplementoVehiculoAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion, 
            string valorUnitario, string importe, string claveVehicular, string niv)
        {
            _lstConceptos = Cfd.Conceptos != null ?
                  new List<ComprobanteConcepto>(Cfd.Conceptos) :
                  new List<ComprobanteConcepto>();
            var concepto = new ComprobanteConcepto
            {
                cantidad = CGlobal.GetSafeDecimal(cantidad, _numeroDecimalesEnDetalle),
                unidad = CGlobal.GetSafeString(unidad),
                noIdentificacion = CGlobal.GetSafeString(noIdentificacion),
                descripcion = CGlobal.GetSafeString(descripcion),
                valorUnitario = CGlobal.GetSafeDecimal(valorUnitario, _numeroDecimalesEnDetalle),
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnDetalle)
            };
            var vehiculos = new VentaVehiculos
            {
                version = "1.1",
                ClaveVehicular = CGlobal.GetSafeString(claveVehicular),
                Items = null,
                Niv = CGlobal.GetSafeString(niv)
            };
            // agregar complemento concepto a concepto
            var concepto1 = new ComprobanteConceptoComplementoConcepto();
            var xmlDocument = new XmlDocument { InnerXml = vehiculos.Serialize() };
            concepto1.Any = new[] { xmlDocument.DocumentElement };
            concepto.Items = new object[] { concepto1 };
            _lstConceptos.Add(concepto);
            Cfd.Conceptos = _lstConceptos.ToArray();
        }

        /// <summary>
        /// Agrega el complemento concepto cuenta predial
        /// </summary>
        /// <param name="cantidad">Cantidad</param>
        /// <param name="unidad">Unidad</param>
        /// <param name="noIdentificacion">No identificación</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="valorUnitario">Valor unitario</param>
        /// <param name="importe">Importe</param>
        /// <param name="numeroCuentaPredial">Numero cuenta predial</param>
        public void P04ConceptoCuentaPredialAgregar(string cantidad, string unidad, string noIdentificacion, string descripcion,
            string valorUnitario, string importe, string numeroCuentaPredial)
        {
            _lstConceptos = Cfd.Conceptos != null ?
                  new List<ComprobanteConcepto>(Cfd.Conceptos) :
                  new List<ComprobanteConcepto>();
            var concepto = new ComprobanteConcepto
            {
                cantidad = CGlobal.GetSafeDecimal(cantidad, _numeroDecimalesEnDetalle),
                unidad = CGlobal.GetSafeString(unidad),
                noIdentificacion = CGlobal.GetSafeString(noIdentificacion),
                descripcion = CGlobal.GetSafeString(descripcion),
                valorUnitario = CGlobal.GetSafeDecimal(valorUnitario, _numeroDecimalesEnDetalle),
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnDetalle)
            };
            var cuentaPredial = new ComprobanteConceptoCuentaPredial
            {
                numero = CGlobal.GetSafeString(numeroCuentaPredial)
            };
            concepto.Items = new object[] { cuentaPredial };
            _lstConceptos.Add(concepto);
            Cfd.Conceptos = _lstConceptos.ToArray();
        }

        /// <summary>
        /// Agrega el complemento concepto por cuenta de terceros
        /// </summary>
        /// <param name="cantidad">Cantidad</param>
        /// <param name="unidad">Unidad</param>
        /// <param name="noIdentificacion">No identificación</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="valorUnitario">Valor unitario</param>
        /// <param name="importe">Importe</param>
        /// <param name="tercerosRfc">Rfc que declaro el tercero</param>
        /// <param name="tercerosNombre">Nombre que declaro el tercero</param>
        /// <param name="retencionNombre">Nombre del impuesto retenido</param>
        /// <param name="retencionImporte">Importe por impuesto retenido</param>
        /// <param name="trasladoNombre">Nombre del impuesto trasladado</param>
        /// <param name="trasladoTasa">Tasa del impuesto trasladado</param>
        /// <param name="trasladoImporte">Importe del impuesto trasladado</param>
        public void P04ConceptoTerceros(decimal cantidad, string unidad, string noIdentificacion, string descripcion,
            decimal valorUnitario, decimal importe,
            string tercerosRfc, string tercerosNombre, string retencionNombre, decimal retencionImporte, 
            string trasladoNombre, decimal trasladoTasa, decimal trasladoImporte)
        {
            // Unlike the other P04 methods, the amounts arrive as decimals and are stored without
            // rounding to _numeroDecimalesEnDetalle.
            _lstConceptos = Cfd.Conceptos != null ? 
                new List<ComprobanteConcepto>(Cfd.Conceptos) : 
                new List<ComprobanteConcepto>();
            var concepto = new ComprobanteConcepto
            {
                cantidad = cantidad,
                unidad = CGlobal.GetSafeString(unidad),
                noIdentificacion = CGlobal.GetSafeString(noIdentificacion),
                descripcion = CGlobal.GetSafeString(descripcion),
                valorUnitario = valorUnitario,
                importe = importe
            };
            var terceros = new PorCuentadeTerceros
            {
                version = "1.1",
                rfc = CGlobal.GetSafeString(tercerosRfc),
                nombre = CGlobal.GetSafeString(tercerosNombre),
                InformacionFiscalTercero = null
            };
            if (CGlobal.ComprobarCampo(retencionNombre))
            {
                var retencion = new PorCuentadeTercerosImpuestosRetencion();
                // Any retention name other than "IVA" is written as ISR.
                retencion.impuesto = string.Equals(retencionNombre.Trim().ToUpper(), "IVA") ?
                    PorCuentadeTercerosImpuestosRetencionImpuesto.IVA :
                    PorCuentadeTercerosImpuestosRetencionImpuesto.ISR;
                retencion.importe = retencionImporte;
                if (terceros.Impuestos == null)
                {
                    terceros.Impuestos = new PorCuentadeTercerosImpuestos();
                }
                // The Retenciones and Traslados lists are expected to be created by the
                // PorCuentadeTercerosImpuestos constructor.
                terceros.Impuestos.Retenciones.Add(retencion);                
            }
            if (CGlobal.ComprobarCampo(trasladoNombre))
            {
                var traslado = new PorCuentadeTercerosImpuestosTraslado();
                // Any transfer name other than "IVA" is written as IEPS.
                traslado.impuesto = string.Equals(trasladoNombre.Trim().ToUpper(), "IVA") ?
                    PorCuentadeTercerosImpuestosTrasladoImpuesto.IVA :
                    PorCuentadeTercerosImpuestosTrasladoImpuesto.IEPS;
                traslado.tasa = trasladoTasa;
                traslado.importe = trasladoImporte;
                if (terceros.Impuestos == null)
                {
                    terceros.Impuestos = new PorCuentadeTercerosImpuestos();
                }
                terceros.Impuestos.Traslados.Add(traslado);                
            }
            // Like the other concept complements, it goes inside ComplementoConcepto.
            var complementoTerceros = new ComprobanteConceptoComplementoConcepto();
            complementoTerceros.Any = new[] { new XmlDocument { InnerXml = terceros.Serialize() }.DocumentElement };
            concepto.Items = new object[] { complementoTerceros };
            _lstConceptos.Add(concepto);
            Cfd.Conceptos = _lstConceptos.ToArray();
        }

        /// <summary>
        /// Agrega el complemento concepto por información aduanal
        /// </summary>
        /// <param name="cantidad">Cantidad</param>
        /// <param name="unidad">Unidad</param>
        /// <param name="noIdentificacion">No identificación</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="valorUnitario">Valor unitario</param>
        /// <param name="importe">Importe</param>
        /// <param name="aduanaNumero">Número de aduana</param>
        /// <param name="aduanaFecha">Fecha de aduana</param>
        /// <param name="aduanaNombre">Nombre de la aduana</param>
        public void P04ConceptoInformacionAduanalAgregar(string cantidad, string unidad, string noIdentificacion, 
            string descripcion, string valorUnitario, string importe, string aduanaNumero, string aduanaFecha, string aduanaNombre)
        {
            _lstConceptos = Cfd.Conceptos != null ? 
                new List<ComprobanteConcepto>(Cfd.Conceptos) : new List<ComprobanteConcepto>();
            var concepto = new ComprobanteConcepto
            {
                cantidad = CGlobal.GetSafeDecimal(cantidad, _numeroDecimalesEnDetalle),
                unidad = CGlobal.GetSafeString(unidad),
                noIdentificacion = CGlobal.GetSafeString(noIdentificacion),
                descripcion = CGlobal.GetSafeString(descripcion),
                valorUnitario = CGlobal.GetSafeDecimal(valorUnitario, _numeroDecimalesEnDetalle),
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnDetalle)
            };
            var aduana = new t_InformacionAduanera
            {
                numero = CGlobal.GetSafeString(aduanaNumero),
                fecha = CGlobal.GetSafeDateTime(aduanaFecha, FormatoFecha.YyyyMMdd),
                aduana = CGlobal.GetSafeString(aduanaNombre)
            };
            concepto.Items = new object[] { aduana };
            _lstConceptos.Add(concepto);
            Cfd.Conceptos = _lstConceptos.ToArray();
        }

        /// <summary>
        /// Agrega un impuesto retenido ISR
        /// </summary>
        /// <param name="importe">Importe</param>
        public void P05ImpuestosRetencionIsr(string importe)
        {
            // The shared _impuestos is reused by all four P05 methods. Each call adds one entry
            // and recomputes the total from every retention.
            List<ComprobanteImpuestosRetencion> retenciones;
            if (_impuestos == null)
            {
                _impuestos = new ComprobanteImpuestos();
                retenciones = new List<ComprobanteImpuestosRetencion>();
            }
            else
            {
                retenciones = _impuestos.Retenciones != null ? 
                    new List<ComprobanteImpuestosRetencion>(_impuestos.Retenciones) : 
                    new List<ComprobanteImpuestosRetencion>();
            }
            var retencion = new ComprobanteImpuestosRetencion
            {
                impuesto = ComprobanteImpuestosRetencionImpuesto.ISR,
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnImpuestos)
            };
            retenciones.Add(retencion);
            _impuestos.Retenciones = retenciones.ToArray();
            // Se calcula el total de impuestos retenidos
            var totalretenidos = retenciones.Sum(ret => ret.importe);
            _impuestos.totalImpuestosRetenidos = totalretenidos;
            _impuestos.totalImpuestosRetenidosSpecified = true;
            Cfd.Impuestos = _impuestos;
        }

        /// <summary>
        /// Agrega un impuesto retenido IVA
        /// </summary>
        /// <param name="importe">Importe</param>
        public void P05ImpuestosRetencionIva(string importe)
        {
            List<ComprobanteImpuestosRetencion> retenciones;
            if (_impuestos == null)
            {
                _impuestos = new ComprobanteImpuestos();
                retenciones = new List<ComprobanteImpuestosRetencion>();
            }
            else
            {
                retenciones = _impuestos.Retenciones != null ? 
                    new List<ComprobanteImpuestosRetencion>(_impuestos.Retenciones) : 
                    new List<ComprobanteImpuestosRetencion>();
            }
            var retencion = new ComprobanteImpuestosRetencion
            {
                impuesto = ComprobanteImpuestosRetencionImpuesto.IVA,
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnImpuestos)
            };
            retenciones.Add(retencion);
            _impuestos.Retenciones = retenciones.ToArray();
            // Se calcula el total de impuestos retenidos
            var totalretenidos = retenciones.Sum(ret => ret.importe);
            _impuestos.totalImpuestosRetenidos = totalretenidos;
            _impuestos.totalImpuestosRetenidosSpecified = true;
            Cfd.Impuestos = _impuestos;
        }

        /// <summary>
        /// Agrega un impuesto trasladado IEPS
        /// </summary>
        /// <param name="tasa">Tasa</param>
        /// <param name="importe">Importe</param>
        public void P05ImpuestosTrasladoIeps(string tasa, string importe)
        {
            List<ComprobanteImpuestosTraslado> traslados;
            if (_impuestos == null)
            {
                _impuestos = new ComprobanteImpuestos();
                traslados = new List<ComprobanteImpuestosTraslado>();
            }
            else
            {
                traslados = _impuestos.Traslados != null ? 
                    new List<ComprobanteImpuestosTraslado>(_impuestos.Traslados) : 
                    new List<ComprobanteImpuestosTraslado>();
            }
            var traslado = new ComprobanteImpuestosTraslado
            {
                impuesto = ComprobanteImpuestosTrasladoImpuesto.IEPS,
                tasa = CGlobal.GetSafeDecimal(tasa, _numeroDecimalesEnImpuestos),
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnImpuestos)
            };
            traslados.Add(traslado);
            _impuestos.Traslados = traslados.ToArray();
            // Se calcula el total de impuestos trasladados
            var totalTrasladados = traslados.Sum(tras => tras.importe);
            _impuestos.totalImpuestosTrasladados = totalTrasladados;
            _impuestos.totalImpuestosTrasladadosSpecified = true;
            Cfd.Impuestos = _impuestos;
        }

        /// <summary>
        /// Agrega un impuesto trasladado IVA
        /// </summary>
        /// <param name="tasa">Tasa</param>
        /// <param name="importe">Importe</param>
        public void P05ImpuestosTrasladoIva(string tasa, string importe)
        {
            List<ComprobanteImpuestosTraslado> traslados;
            if (_impuestos == null)
            {
                _impuestos = new ComprobanteImpuestos();
                traslados = new List<ComprobanteImpuestosTraslado>();
            }
            else
            {
                traslados = _impuestos.Traslados != null ? 
                    new List<ComprobanteImpuestosTraslado>(_impuestos.Traslados) : 
                    new List<ComprobanteImpuestosTraslado>();
            }
            var traslado = new ComprobanteImpuestosTraslado
            {
                impuesto = ComprobanteImpuestosTrasladoImpuesto.IVA,
                tasa = CGlobal.GetSafeDecimal(tasa, _numeroDecimalesEnImpuestos),
                importe = CGlobal.GetSafeDecimal(importe, _numeroDecimalesEnImpuestos)
            };
            traslados.Add(traslado);
            _impuestos.Traslados = traslados.ToArray();
            // Se calcula el total de impuestos trasladados
            var totalTrasladados = traslados.Sum(tras => tras.importe);
            _impuestos.totalImpuestosTrasladados = totalTrasladados;
            _impuestos.totalImpuestosTrasladadosSpecified = true;
            Cfd.Impuestos = _impuestos;
        }

        /// <summary>
        /// Obtener datos del certificado
        /// </summary>
        /// <param name="certificado">Certificado en cadena</param>
        /// <returns>Cierto o falso si encontró los datos del certificado</returns>
        public bool P06_DatosGenerales(byte[] certificado)
        {
            // The return value is always true. Problems reading the certificate surface only as
            // exceptions from Certificado.
            var leerCertificado = new Certificado();
            leerCertificado.LeerCertificado(certificado);
            Cfd.certificado = leerCertificado.CertificadoBase64;
            Cfd.noCertificado = leerCertificado.Serie;
            return true;
        }

        /// <summary>
        /// Obtener datos del certificado
        /// </summary>
        /// <param name="rutaCertificado">Ruta del certificado</param>
        /// <returns>Cierto o falso si encontró los datos del certificado</returns>
        public bool P06_DatosGenerales(string rutaCertificado)
        {           
            return P06_DatosGenerales(File.ReadAllBytes(rutaCertificado));
        }

        /// <summary>
        /// Genera la cadena original del comprobante fiscal digital
        /// </summary>
        /// <returns>Cierto o falso dependiendo si no hubo problemas al generar la cadena</returns>
        public bool P07GenerarCadenaOriginal()
        {
            try
            {
                var genCadena = new CadenaOriginal();
                // When no P05 call has run and Cfd has no tax node, explicit zero totals are
                // written, so the original string and the XML both carry the tax node.
                if (_impuestos == null && Cfd.Impuestos == null)
                {
                    _impuestos = new ComprobanteImpuestos
                        {
                            totalImpuestosRetenidos = 0,
                            totalImpuestosRetenidosSpecified = true,
                            totalImpuestosTrasladados = 0,
                            totalImpuestosTrasladadosSpecified = true
                        };
                    Cfd.Impuestos = _impuestos;
                }
                // Call this after every data and supplement step. Anything changed afterwards
                // leaves the seal from P08 not matching the XML.
                if (genCadena.GenerarCadenaV3(Cfd))
                {
                    CadenaOriginalCfd = genCadena.Cadena;
                    return true;
                }
                else
                {
                    MensajeError = genCadena.MensajeError;
                    return false;
                }
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Genera el sello digital del comprobante fiscal digital
        /// </summary>
        /// <param name="keyFile">Contenido del archivo key del certificado en arreglo de bytes</param>
        /// <param name="passwordKey">Contraseña para la llave privada</param>
        /// <returns>Cierto o falso si se logró generar el sello digital</returns>
        public bool P08GenerarSelloDigital(byte[] keyFile, string passwordKey)
        {
            try
            {
                var sello = new SelloDigital();
                // Signs CadenaOriginalCfd, so P07 must succeed first. A null original string goes
                // to SelloDigital as is.
                if (sello.GenerarSelloDigital(keyFile, passwordKey, CadenaOriginalCfd))
                {
                    SelloDigitalCfd = sello.Sello;
                    Cfd.sello = sello.Sello;
                    return true;
                }
                else
                {
                    MensajeError = sello.MensajeError;
                    return false;
                }
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Genera el sello digital del comprobante fiscal digital
        /// </summary>
        /// <param name="rutaKey">Ruta del archivo key</param>
        /// <param name="passwordKey">Contraseña para la llave privada</param>
        /// <returns>Cierto o falso si se logró generar el sello digital</returns>
        public bool P08GenerarSelloDigital(string rutaKey, string passwordKey)
        {
            try
            {
                var sello = new SelloDigital();
                if (sello.GenerarSelloDigital(rutaKey, passwordKey, CadenaOriginalCfd))
                {
                    SelloDigitalCfd = sello.Sello;
                    Cfd.sello = sello.Sello;
                    return true;
                }
                else
                {
                    MensajeError = sello.MensajeError;
                    return false;
                }
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Envía el comprobante fiscal digital que se agregó a la variable xmlBytes al PAC y obtiene el timbre fiscal digital, 
        /// el comprobante fiscal con el timbre, la respuesta completa de PAC y la cadena original del TFD.
        /// </summary>
        /// <param name="esPrueba">Si se va hacer una prueba de timbrado o no </param>
        /// <param name="validacionPrevia">Ingrese cierto para hacer una validación previa del xml ó falso para no realizar una validación previa</param>
        /// <returns>Cierto o falso dependiendo si no ocurrión un error en la comunicación o de parte de PAC</returns>
        public bool P09TimbrarDocumento(bool esPrueba, bool validacionPrevia)
        {
            try
            {
                // Serializes the sealed Cfd. Validation, when requested, runs on these same bytes
                // before they are zipped and sent.
                string xml = Cfd.Serialize("LANVIDORSOFTWARESADECV", false);
                byte[] xmlFile = Encoding.UTF8.GetBytes(xml);
                if (validacionPrevia)
                {
                    var validador = new EsquemasV32();
                    if (!validador.Validar(xmlFile))
                    {
                        MensajeError = validador.MensajeError;
                        return false;
                    }
                }
                var memoryStreamTimbre = new MemoryStream(xmlFile);
                memoryStreamTimbre.Seek(0, SeekOrigin.Begin);
                var comprimir = new Comprimir();
                // The entry inside the zip takes its name from NombreArchivoXml.
                byte[] bufferTimbre = comprimir.ComprimirMS(memoryStreamTimbre, NombreArchivoXml);
                var wsTimbrado = new WsTimbrado();
                XmlZipRespuestaPac = wsTimbrado.TimbrarZip(bufferTimbre, esPrueba);
                var descomprimir = new Descomprimir();
                IList<byte[]> xmlUnzip = descomprimir.DescomprimirDocumento(XmlZipRespuestaPac);
                if (xmlUnzip.Count == 0)
                {
                    MensajeError = "No fue posible descomprimir la respuesta";
                    return false;
                }
                // Only the first file in the response zip is used.
                XmlUnZipRespuestaPac = xmlUnzip[0];
                var memoryStreamRespuestaPac = new MemoryStream(XmlUnZipRespuestaPac);
                memoryStreamRespuestaPac.Seek(0, SeekOrigin.Begin);
                var reader = new StreamReader(memoryStreamRespuestaPac);
                Cfdi = new Comprobante();
                Cfdi = Comprobante.Deserialize(reader.ReadToEnd());
                return LeerTimbreFiscal();                
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                // Strips the SOAP server prefix so that only the provider's own message remains.
                MensajeError = MensajeError.Replace("El servidor no puede procesar la solicitud. --->", string.Empty);
                MensajeError = MensajeError.Trim();
                return false;
            }
        }

        /// <summary>
        /// Envía el comprobante fiscal digital que se agregó a la variable xmlBytes al PAC y obtiene el timbre fiscal digital, 
        /// el comprobante fiscal con el timbre, la respuesta completa de PAC y la cadena original del TFD.
        /// </summary>
        /// <param name="cfd">Objeto Comprobante Fiscal Digital</param>
        /// <param name="esPrueba">Si se va hacer una prueba de timbrado o no </param>
        /// <param name="validacionPrevia">Ingrese cierto para hacer una validación previa del xml ó falso para no realizar una validación previa</param>
        /// <returns>Cierto o falso dependiendo si no ocurrión un error en la comunicación o de parte de PAC</returns>
        public bool P09TimbrarDocumento(Comprobante cfd, bool esPrueba, bool validacionPrevia)
        {
            // Replaces Cfd. The internal _impuestos and other builder fields are left untouched.
            Cfd = cfd;
            return P09TimbrarDocumento(esPrueba, validacionPrevia);
        }

        /// <summary>
        /// Envía el comprobante fiscal digital que se agregó a la variable xmlBytes al PAC y obtiene el timbre fiscal digital, 
        /// el comprobante fiscal con el timbre, la respuesta completa de PAC y la cadena original del TFD.
        /// </summary>
        /// <param name="rutaXml">La ruta donde se encuentra el documento XML</param>
        /// <param name="esPrueba">Si se va hacer una prueba de timbrado o no </param>
        /// <param name="validacionPrevia">Ingrese cierto para hacer una validación previa del xml ó falso para no realizar una validación previa</param>
        /// <returns>Cierto o falso dependiendo si no ocurrión un error en la comunicación o de parte de PAC</returns>
        public bool P09TimbrarDocumento(string rutaXml, bool esPrueba, bool validacionPrevia)
        {
            Cfd = Comprobante.LoadFromFile(rutaXml);
            return P09TimbrarDocumento(esPrueba, validacionPrevia);
        }

        /// <summary>
        /// Agrega el complemento donataria.
        /// </summary>
        /// <param name="leyenda">Leyenda obligatoria que procede conforme a las reglas generales.</param>
        /// <param name="noAutorizacion">Número de autorización otorgado por la SHCP  a la donataria.</param>
        /// <param name="fechaAutorizacion">Fecha de autorización otorgada por la SHCP a la donataria.</param>
        public void P20AgregaComplementoDonataria(string leyenda, string noAutorizacion, string fechaAutorizacion)
        {
            var donataria = new Donatarias
            {
                leyenda = leyenda,
                noAutorizacion = noAutorizacion,
                fechaAutorizacion = Convert.ToDateTime(fechaAutorizacion).ToString("yyyy-MM-dd"),
                version = "1.1"
            };
            var xmlDonataria = new XmlDocument();
            xmlDonataria.LoadXml(donataria.Serialize());
            XmlElement nodoDonataria = xmlDonataria.DocumentElement;
            if (Cfd.Complemento != null)
            {
                // Si ya existen otros nodos en el complemento, se añaden a la lista
                var complementos = new List<XmlElement>(Cfd.Complemento.Any);
                complementos.Add(nodoDonataria);
                Cfd.Complemento.Any = complementos.ToArray();
            }
            else
            {
                Cfd.Complemento = new ComprobanteComplemento
                {
                    Any = new[] { nodoDonataria }
                };
            }
        }
        /// <summary>
        /// Agrega el complemento nomina.
        /// </summary>
        /// <param name="registroPatronal">Identifica el registro patronal asignado por el SUA.</param>
        /// <param name="numEmpleado">Identifica el número de empleado.</param>
        /// <param name="curp">Se debe registrar la CURP a 18 posiciones que correspondan al empleado.</param>
        /// <param name="tipoRegimen">Clave del régimen del empleado.</param>
        /// <param name="numSeguridadSocial">Número de seguridad social del empleado.</param>
        /// <param name="fechaPago">Indica la fecha en la que se realiza el pago de la nomina.</param>
        /// <param name="fechaInicialPago">Indica la fecha inicial del periodo que se realiza el pago de la nomina.</param>
        /// <param name="fechaFinalPago">Indica la fecha final del periodo que se realiza el pago de la nomina</param>
        /// <param name="numDiasPagados">Indica el número de días pagados.</param>
        /// <param name="departamento">Indica el departamento donde colabora el empleado.</param>
        /// <param name="clabe">Indica el número de cuenta del empleado. </param>
        /// <param name="banco">Banco donde el empleado tiene la cuenta de nomina</param>
        /// <param name="fechaInicioRelLaboral">Indica la fecha de inicio de la relación laboral</param>
        /// <param name="antiguedad">Antiguedad en semanas</param>
        /// <param name="puesto">Puesto que desempeña el empleado</param>
        /// <param name="tipoContrato">Tipo de contrato</param>
        /// <param name="tipoJornada">Tipo de jornada</param>
        /// <param name="periodicidadPago">Describe la periodicidad del pago relacionado con el periodo que se realiza el pago de nomina</param>
        /// <param name="salarioBaseCotApor">Indica el salario que cotiza para aportaciones</param>
        /// <param name="riesgoPuesto">Indica el riesgo del puesto</param>
        /// <param name="salarioDiarioIntegrado">Indica el salario diario integrado</param>
        public void P21AgregarComplementoNomina(string registroPatronal, string numEmpleado, string curp, int tipoRegimen, 
            string numSeguridadSocial, DateTime fechaPago, DateTime fechaInicialPago, DateTime fechaFinalPago,
            decimal numDiasPagados, string departamento, string clabe, string banco, 
            DateTime fechaInicioRelLaboral, int antiguedad, string puesto, string tipoContrato,
            string tipoJornada, string periodicidadPago, decimal salarioBaseCotApor, int riesgoPuesto, 
            decimal salarioDiarioIntegrado)
        {
            // Each call replaces _nomina. Percepciones and deducciones from earlier calls stay in
            // their own fields and are re-attached by the next add.
            try
            {
                _nomina = new Nomina
                {
                    Version = "1.1",
                    RegistroPatronal = CGlobal.GetSafeString(registroPatronal),
                    NumEmpleado = CGlobal.GetSafeString(numEmpleado),
                    CURP = CGlobal.GetSafeString(curp),
                    TipoRegimen = tipoRegimen,
                    NumSeguridadSocial = numSeguridadSocial,
                    FechaPago = fechaPago,
                    FechaInicialPago = fechaInicialPago,
                    FechaFinalPago = fechaFinalPago,
                    NumDiasPagados = numDiasPagados,
                    Departamento = CGlobal.GetSafeString(departamento),
                    CLABE = CGlobal.GetSafeString(clabe),
                    Banco = CGlobal.GetSafeString(banco),
                    BancoSpecified = true,
                    FechaInicioRelLaboral = fechaInicioRelLaboral,
                    FechaInicioRelLaboralSpecified = true,
                    Antiguedad = antiguedad,
                    AntiguedadSpecified = true,
                    Puesto = CGlobal.GetSafeString(puesto),
                    TipoContrato = CGlobal.GetSafeString(tipoContrato),
                    TipoJornada = CGlobal.GetSafeString(tipoJornada),
                    PeriodicidadPago = CGlobal.GetSafeString(periodicidadPago),
                    SalarioBaseCotApor = salarioBaseCotApor,
                    SalarioBaseCotAporSpecified = true,
                    RiesgoPuesto = riesgoPuesto,
                    RiesgoPuestoSpecified = true,
                    SalarioDiarioIntegrado = salarioDiarioIntegrado,
                    SalarioDiarioIntegradoSpecified = true,
                    Percepciones = null,
                    Deducciones = null,
                    Incapacidades = null,
                    HorasExtras = null
                };
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
            }
        }

        /// <summary>
        /// Cierra el complemento nomina
        /// </summary>
        public void P21AgregarComplementoNomina_Cerrar()
        {
            if (_nomina == null)
            {
                return;
            }

            // Convertirlo a xml
            var xmlDoc = new XmlDocument();
            string xml = _nomina.Serialize();
            // antes de añadir el nodo, eliminar la parte inicial porque va a ser reemplazada por añadir
            int finicial = xml.IndexOf("<nomina:Nomina", StringComparison.Ordinal);
            xml = xml.Remove(0, finicial);
            // The wrapper element only declares the nomina namespace so the prefixed fragment can
            // be parsed. Its first child, the real Nomina element, is what gets appended.
            XmlElement node = xmlDoc.CreateElement("nomina", "Nomina", @"http://www.sat.gob.mx/nomina");
            node.InnerXml = xml;
            if (Cfd.Complemento != null)
            {
                var complementos = new List<XmlElement>(Cfd.Complemento.Any);
                complementos.Add((XmlElement)node.FirstChild);
                Cfd.Complemento.Any = complementos.ToArray();
            }
            else
            {
                Cfd.Complemento = new ComprobanteComplemento
                {
                    Any = new[] { (XmlElement)node.FirstChild }
                };
            }
        }

        /// <summary>
        /// Complemento nomina. Deducciones.
        /// </summary>
        /// <param name="tipoDeduccion">Tipo de deduccion.</param>
        /// <param name="clave">Clave interna del deducción.</param>
        /// <param name="concepto">Concepto de la deducción.</param>
        /// <param name="importeGravado">Importe gravado de la deducción.</param>
        /// <param name="importeExento">Importe exento de la deducción.</param>
        public void P21AgregarComplementoNomina_Deducciones(string tipoDeduccion, string clave, string concepto, decimal importeGravado, decimal importeExento)
        {
            if (_nomina == null)
            {
                return;
            }
            if (_nominaDeducciones == null)
            {
                _nominaDeducciones = new NominaDeducciones();
            }
            var deduccion = new NominaDeduccionesDeduccion
            {
                TipoDeduccion = tipoDeduccion,
                Clave = CGlobal.GetSafeString(clave),
                Concepto = CGlobal.GetSafeString(concepto),
                ImporteGravado = importeGravado,
                ImporteExento = importeExento,
            };
            // The totals accumulate across calls in _nominaDeducciones: gravado 100 and 50 give
            // TotalGravado 150.
            _nominaDeducciones.TotalGravado += importeGravado;
            _nominaDeducciones.TotalExento += importeExento;
            _nominaDeducciones.Deduccion.Add(deduccion);
            _nomina.Deducciones = _nominaDeducciones;
        }

        /// <summary>
        /// Complemento nomina. Horas Extra
        /// </summary>
        /// <param name="dias">Dias en las que se han trabajado horas extra</param>
        /// <param name="tipoHoras">Tipo de horas extra</param>
        /// <param name="horasExtraIn">Número de horas extra</param>
        /// <param name="importePagado">Importe pagado</param>
        public void P21AgregarComplementoNomina_HorasExtra(int dias, NominaHorasExtraTipoHoras tipoHoras, int horasExtraIn, decimal importePagado)
        {
            if (_nomina == null)
            {
                return;
            }
            if (_nomina.HorasExtras == null)
            {
                _nomina.HorasExtras = new List<NominaHorasExtra>();
            }
            var horasExtra = new NominaHorasExtra
            {
                Dias = dias,
                TipoHoras = tipoHoras,
                HorasExtra = horasExtraIn,
                ImportePagado = importePagado
            };
            _nomina.HorasExtras.Add(horasExtra);
        }

        /// <summary>
        /// Complemento nomina. Incapacidad
        /// </summary>
        /// <param name="diasIncapacidad">Dias de incapacidad</param>
        /// <param name="tipoIncapacidad">Tipo de incapacidad</param>
        /// <param name="descuento">Descuento</param>
        public void P21AgregarComplementoNomina_Incapacidad(decimal diasIncapacidad, int tipoIncapacidad, decimal descuento)
        {
            if (_nomina == null)
            {
                return;
            }
            if (_nomina.Incapacidades == null)
            {
                _nomina.Incapacidades = new List<NominaIncapacidad>();
            }
            var incapacidad = new NominaIncapacidad
            {
                DiasIncapacidad = diasIncapacidad,
                TipoIncapacidad = tipoIncapacidad,
                Descuento = descuento
            };
            _nomina.Incapacidades.Add(incapacidad);
        }

        /// <summary>
        /// Complemento nomina. Percepción.
        /// </summary>
        /// <param name="tipoPercepcion">Valor: del catálogo de tipos de percepciones al que se hace referencia en este anexo.
        /// Atributo requerido para expresar la clave del tipo de percepción otorgado al trabajador.</param>
        /// <param name="clave">Atributo requerido para expresar la clave interna del pago del haber o percepción.</param>
        /// <param name="concepto">Atributo requerido para expresar el concepto que ampara la percepción.</param>
        /// <param name="importeGravado">Atributo requerido para expresar el importe gravado del concepto del haber o percepción.</param>
        /// <param name="importeExento">Atributo requerido para expresar el importe exento del concepto del haber o percepción.</param>
        public void P21AgregarComplementoNomina_Percepciones(string tipoPercepcion, string clave, string concepto, decimal importeGravado, decimal importeExento)
        {
            if (_nomina == null)
            {
                return;
            }
            if (_nominaPercepciones == null)
            {
                _nominaPercepciones = new NominaPercepciones();
            }
            var percepcion = new NominaPercepcionesPercepcion
                                 {
                                     TipoPercepcion = tipoPercepcion,
                                     Clave = CGlobal.GetSafeString(clave),
                                     Concepto = CGlobal.GetSafeString(concepto),
                                     ImporteGravado = importeGravado,
                                     ImporteExento = importeExento,
                                 };
            // The totals accumulate the same way in _nominaPercepciones.
            _nominaPercepciones.TotalGravado += importeGravado;
            _nominaPercepciones.TotalExento += importeExento;
            _nominaPercepciones.Percepcion.Add(percepcion);
            _nomina.Percepciones = _nominaPercepciones;
        }

        /// <summary>
        /// Cerrar documento de Impuestos Locales
        /// </summary>
        public void P22AgregarComplementoImpuestoLocal_Cerrar()
        {
            if (_implocal == null)
            {
                return;
            }
            // The totals are reset and recomputed from the lists, then rounded to 2 places: 10.125
            // and 5.004 sum to 15.129, which gives 15.13.
            _implocal.version = "1.0";
            _implocal.TotaldeRetenciones = 0;
            _implocal.TotaldeTraslados = 0;
            if (_lstRentecionesLocales != null)
            {
                // Items is appended to, so calling this method twice adds the entries again and
                // appends a second node.
                _implocal.Items.AddRange(_lstRentecionesLocales.ToArray());
                foreach (var obj in _lstRentecionesLocales)
                {
                    _implocal.TotaldeRetenciones += obj.Importe;
                }
                _implocal.TotaldeRetenciones = decimal.Round(_implocal.TotaldeRetenciones, 2);
            }
            if (_lstTrasladosLocales != null)
            {
                _implocal.Items.AddRange(_lstTrasladosLocales.ToArray());
                foreach (var obj in _lstTrasladosLocales)
                {
                    _implocal.TotaldeTraslados += obj.Importe;
                }
                _implocal.TotaldeTraslados = decimal.Round(_implocal.TotaldeTraslados, 2);
            }
            // Convertirlo a xml
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(_implocal.Serialize());
            XmlElement node = xmlDoc.DocumentElement;
            if (Cfd.Complemento != null)
            {
                var complementos = new List<XmlElement>(Cfd.Complemento.Any);
                complementos.Add(node);
                Cfd.Complemento.Any = complementos.ToArray();
            }
            else
            {
                Cfd.Complemento = new ComprobanteComplemento
                {
                    Any = new[] { node }
                };
            }
        }

        /// <summary>
        /// Agregar retenciones locales
        /// </summary>
        /// <param name="impLocRetenido">Impuesto local retenido</param>
        /// <param name="tasadeRetencion">Tasa de retencion</param>
        /// <param name="importe">Importe</param>
        public void P22AgregarComplementoImpuestoLocal_Retenciones(string impLocRetenido, decimal tasadeRetencion, decimal importe)
        {
            if (_implocal == null)
            {
                _implocal = new ImpuestosLocales();
            }
            if (_lstRentecionesLocales == null)
            {
                _lstRentecionesLocales = new List<ImpuestosLocalesRetencionesLocales>();
            }
            var retencion = new ImpuestosLocalesRetencionesLocales
                {
                    ImpLocRetenido = CGlobal.GetSafeString(impLocRetenido),
                    Importe = importe,
                    TasadeRetencion = tasadeRetencion
                };
            _lstRentecionesLocales.Add(retencion);
        }

        /// <summary>
        /// Agregar traslados locales
        /// </summary>
        /// <param name="impLocTrasladado">Impuesto locales trasladados</param>
        /// <param name="tasadeTraslado">Tasa de traslado</param>
        /// <param name="importe">Importe</param>
        public void P22AgregarComplementoImpuestoLocal_Traslados(string impLocTrasladado, decimal tasadeTraslado, decimal importe)
        {
            if (_implocal == null)
            {
                _implocal = new ImpuestosLocales();
            }
            if (_lstTrasladosLocales == null)
            {
                _lstTrasladosLocales = new List<ImpuestosLocalesTrasladosLocales>();
            }
            var traslado = new ImpuestosLocalesTrasladosLocales
                {
                    ImpLocTrasladado = CGlobal.GetSafeString(impLocTrasladado),
                    Importe = importe,
                    TasadeTraslado = tasadeTraslado
                };
            _lstTrasladosLocales.Add(traslado);
        }

        /// <summary>
        /// Obtener resumen de la lectura en formato v32 mediante arreglo de bytes
        /// </summary>
        /// <param name="xmlFile">Arreglo de bytes del archivo XML</param>
        /// <returns>Regresa el resumen de los datos del xml leido o mensaje de error</returns>
        public string P97LeerXmlV32(byte[] xmlFile)
        {
            var lectorV32 = new LectorV32();
            CfdIv32Resumen resumen = lectorV32.LeerCfdIv32(xmlFile);
            return resumen == null ? lectorV32.MensajeError : resumen.ToString();
        }

        /// <summary>
        /// Obtener resumen de la lectura en formato v32 mediante archivo fisico
        /// </summary>
        /// <param name="rutaXml">Ruta del documento XML</param>
        /// <returns>Regresa el resumen de los datos del xml leido o mensaje de error</returns>
        public string P97LeerXmlV32(string rutaXml)
        {
            return P97LeerXmlV32(File.ReadAllBytes(rutaXml));
        }

        /// <summary>
        /// Validación lógica del archivo XML
        /// </summary>
        /// <param name="xmlFile">Contenido del documento XML</param>
        /// <returns>Cierto o falso si las reglas de validación se cumplen</returns>
        public bool P98ValidarDocumento(byte[] xmlFile)
        {
            var validador = new EsquemasV32();
            if (validador.Validar(xmlFile))
            {
                return true;
            }
            MensajeError = validador.MensajeError;
            return false;
        }

        /// <summary>
        /// Validación lógica del archivo XML
        /// </summary>
        /// <param name="rutaXml">La ruta donde se encuentra el archivo en disco duro</param>
        /// <returns>Cierto o falso si las reglas de validación se cumplen</returns>
        public bool P98ValidarDocumento(string rutaXml)
        {
            return P98ValidarDocumento(File.ReadAllBytes(rutaXml));
        }

        /// <summary>
        /// Cancela un documento
        /// </summary>
        /// <param name="rfcEmisor">El RFC del emisor del documento</param>
        /// <param name="uuid">El folio único que representa el documento a cancelar</param>
        /// <param name="cerFile">El contenido del archivo CER en arreglo de bytes</param>
        /// <param name="keyFile">El contenido del archivo KEY en arreglo de bytes</param>
        /// <param name="passwordKey">La contraseña que permite acceder a la llave privada para obtener el sello digital</param>
        /// <returns>Cierto o falso dependiendo si el servicio de cancelación retorna la respuesta correcta</returns>
        public bool P99CancelarDocumento(string rfcEmisor, string uuid, byte[] cerFile, byte[] keyFile, string passwordKey)
        {
            try
            {
                var selloDigital = new SelloDigital();
                // Builds the key material for cancellation from the certificate and key. A null
                // result means SelloDigital failed, and its message is copied.
                byte[] llaveUso = selloDigital.GenerarLlaveUso(cerFile, keyFile, passwordKey);
                if (llaveUso != null)
                {
                    var wsCancelacion = new WsTimbrado();
                    CancelaResponse respuesta = wsCancelacion.CancelarCfdi(rfcEmisor, uuid, llaveUso, passwordKey);
                    // Success depends only on a non-null response. The acknowledgement is stored
                    // without being inspected.
                    if (respuesta != null)
                    {
                        AcuseCancelacion = respuesta.Acuse;
                        return true;
                    }
                    MensajeError = "QuasaRo: Ocurrió un error, por favor intente mas tarde";
                    return false;
                }
                MensajeError = selloDigital.MensajeError;
                return false;
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Cancela un documento
        /// </summary>
        /// <param name="rfcEmisor">El RFC del emisor del documento</param>
        /// <param name="uuid">El folio único que representa el documento a cancelar</param>
        /// <param name="rutaCer">La ruta donde se encuentra el archivo CER</param>
        /// <param name="rutaKey">La ruta donde se encuentra el archivo KEY</param>
        /// <param name="passwordKey">La contraseña que permite acceder a la llave privada para obtener el sello digital</param>
        /// <returns>Cierto o falso dependiendo si el servicio de cancelación retorna la respuesta correcta</returns>
        public bool P99CancelarDocumento(string rfcEmisor, string uuid, string rutaCer, string rutaKey, string passwordKey)
        {
            return P99CancelarDocumento(rfcEmisor, uuid, File.ReadAllBytes(rutaCer),
                File.ReadAllBytes(rutaKey), passwordKey);
        }
    }
}
