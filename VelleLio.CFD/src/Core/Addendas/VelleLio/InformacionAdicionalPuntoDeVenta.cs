/*
 * Maps a large set of optional values to one XML element for XmlSerializer. Scalar values are
 * string properties written as attributes of the root element; these include twenty-five numbered
 * generic fields, split day/month/year parts and free-text notes. Structured parts are separate
 * types written as child elements: PersonaEmbarcar, Otros, OrdenesCompra, DocumentosFuente,
 * Conceptos, Moneda, Emisor, Receptor and CartaPorte. Its own members only store values, and any
 * filling or checking happens in the code that sets these properties before serializing.
 */
using VelleLio.CFD.Core;
using System.Xml.Serialization;
using System;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    /// <summary>
    /// On input, the root element name and namespace must match these values or XmlSerializer
    /// refuses to deserialize; public read/write members inherited from BaseEntity are serialized
    /// too unless they are marked to be ignored.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "InformacionAdicionalPuntoDeVenta", Namespace = "http://www.retailsoft.example/CFD/Schemas")]
    public class InformacionAdicionalPuntoDeVenta : BaseEntity
    {
        /// <summary>
        /// Backing fields are declared in three separate groups within the class; C# lets a
        /// property use a field declared further down, so their position has no effect on the
        /// output, which depends only on the public properties.
        /// </summary>
        string _campoUno;
        string _campoDos;
        string _campoTres;
        string _campoCuatro;
        string _campoCinco;
        string _campoSeis;
        string _campoSiete;
        string _campoOcho;
        string _campoNueve;
        string _campoDiez;
        string _campoOnce;
        string _campoDoce;
        string _campoTrece;
        string _campoCatorce;
        string _campoQuince;
        string _campoDiesiseis;
        string _campoDiesisiete;
        string _campoDiesiocho;
        string _campoDiesinueve;
        string _campoVeinte;
        string _campoVeintiuno;
        string _campoVeintidos;
        string _campoVeintitres;
        string _campoVeinticuatro;
        string _campoVeinticinco;
        string _totalDescuentoGlobalRenglones;
        string _pagoA;
        string _bonificacion;
        string _ordenDeCompra;
        string _sucursal;
        string _comentarioGlobal;
        PersonaEmbarcar _personaEmbarcar;
        string _vencimientoDia;
        string _vencimientoMes;
        string _vencimientoAnio;
        string _dia;
        string _vencimiento;
        string _mes;
        string _anio;
        string _nombreDocumento;
        string _conductoDeEntrega;
        string _elaboro;
        string _trabajador;
        string _atiende;
        string _vendedor;
        Otros _otros;
        OrdenesCompra _ordenesCompra;
        DocumentosFuente _documentosFuente;
        Conceptos _conceptos;

        /// <summary>
        /// The twenty-five numbered campo attributes carry no fixed meaning in this class: whatever
        /// text is set is written as-is, a null one produces no attribute, and an empty string
        /// produces an attribute with an empty value.
        /// </summary>
        [XmlAttribute("campoUno")]
        public string CampoUno { get { return _campoUno; } set { _campoUno = value; } }
        [XmlAttribute("campoDos")]
        public string CampoDos { get { return _campoDos; } set { _campoDos = value; } }
        [XmlAttribute("campoTres")]
        public string CampoTres { get { return _campoTres; } set { _campoTres = value; } }
        [XmlAttribute("campoCuatro")]
        public string CampoCuatro { get { return _campoCuatro; } set { _campoCuatro = value; } }
        [XmlAttribute("campoCinco")]
        public string CampoCinco { get { return _campoCinco; } set { _campoCinco = value; } }
        [XmlAttribute("campoSeis")]
        public string CampoSeis { get { return _campoSeis; } set { _campoSeis = value; } }
        [XmlAttribute("campoSiete")]
        public string CampoSiete { get { return _campoSiete; } set { _campoSiete = value; } }
        [XmlAttribute("campoOcho")]
        public string CampoOcho { get { return _campoOcho; } set { _campoOcho = value; } }
        [XmlAttribute("campoNueve")]
        public string CampoNueve { get { return _campoNueve; } set { _campoNueve = value; } }
        [XmlAttribute("campoDiez")]
        public string CampoDiez { get { return _campoDiez; } set { _campoDiez = value; } }
        [XmlAttribute("campoOnce")]
        public string CampoOnce { get { return _campoOnce; } set { _campoOnce = value; } }
        [XmlAttribute("campoDoce")]
        public string CampoDoce { get { return _campoDoce; } set { _campoDoce = value; } }
        [XmlAttribute("campoTrece")]
        public string CampoTrece { get { return _campoTrece; } set { _campoTrece = value; } }
        [XmlAttribute("campoCatorce")]
        public string CampoCatorce { get { return _campoCatorce; } set { _campoCatorce = value; } }
        [XmlAttribute("campoQuince")]
        public string CampoQuince { get { return _campoQuince; } set { _campoQuince = value; } }
        [XmlAttribute("campoDiesiseis")]
        public string CampoDiesiseis { get { return _campoDiesiseis; } set { _campoDiesiseis = value; } }
        [XmlAttribute("campoDiesisiete")]
        public string CampoDiesisiete { get { return _campoDiesisiete; } set { _campoDiesisiete = value; } }
        [XmlAttribute("campoDiesiocho")]
        public string CampoDiesiocho { get { return _campoDiesiocho; } set { _campoDiesiocho = value; } }
        [XmlAttribute("campoDiesinueve")]
        public string CampoDiesinueve { get { return _campoDiesinueve; } set { _campoDiesinueve = value; } }
        [XmlAttribute("campoVeinte")]
        public string CampoVeinte { get { return _campoVeinte; } set { _campoVeinte = value; } }
        [XmlAttribute("campoVeintiuno")]
        public string CampoVeintiuno { get { return _campoVeintiuno; } set { _campoVeintiuno = value; } }
        [XmlAttribute("campoVeintidos")]
        public string CampoVeintidos { get { return _campoVeintidos; } set { _campoVeintidos = value; } }
        [XmlAttribute("campoVeintitres")]
        public string CampoVeintitres { get { return _campoVeintitres; } set { _campoVeintitres = value; } }
        [XmlAttribute("campoVeinticuatro")]
        public string CampoVeinticuatro { get { return _campoVeinticuatro; } set { _campoVeinticuatro = value; } }
        [XmlAttribute("campoVeinticinco")]
        public string CampoVeinticinco { get { return _campoVeinticinco; } set { _campoVeinticinco = value; } }
        /// <summary>
        /// Amounts such as totalDescuentoGlobalRenglones and bonificacion are strings, so the
        /// caller decides decimals and separators; for example 12.5 stays 12.5 rather than being
        /// padded to 12.50.
        /// </summary>
        [XmlAttribute("totalDescuentoGlobalRenglones")]
        public string TotalDescuentoGlobalRenglones { get { return _totalDescuentoGlobalRenglones; } set { _totalDescuentoGlobalRenglones = value; } }
        [XmlAttribute("pagoA")]
        public string PagoA { get { return _pagoA; } set { _pagoA = value; } }
        [XmlAttribute("bonificacion")]
        public string Bonificacion { get { return _bonificacion; } set { _bonificacion = value; } }
        [XmlAttribute("ordenDeCompra")]
        public string OrdenDeCompra { get { return _ordenDeCompra; } set { _ordenDeCompra = value; } }
        [XmlAttribute("sucursal")]
        public string Sucursal { get { return _sucursal; } set { _sucursal = value; } }
        [XmlAttribute("comentarioGlobal")]
        public string ComentarioGlobal { get { return _comentarioGlobal; } set { _comentarioGlobal = value; } }
        /// <summary>
        /// This property has no Xml attribute, so XmlSerializer writes it as a child element named
        /// PersonaEmbarcar, taken from the property name, and leaves it out when null.
        /// </summary>
        public PersonaEmbarcar PersonaEmbarcar { get { return _personaEmbarcar; } set { _personaEmbarcar = value; } }
        /// <summary>
        /// Day, month and year parts are kept as separate strings, one set under
        /// vencimientoDia/Mes/Anio and another under dia/mes/anio, next to a single vencimiento
        /// string. Nothing ties them together, so the caller must keep them consistent; setting
        /// vencimiento alone leaves the three part attributes out.
        /// </summary>
        [XmlAttribute("vencimientoDia")]
        public string VencimientoDia { get { return _vencimientoDia; } set { _vencimientoDia = value; } }
        [XmlAttribute("vencimientoMes")]
        public string VencimientoMes { get { return _vencimientoMes; } set { _vencimientoMes = value; } }
        [XmlAttribute("vencimientoAnio")]
        public string VencimientoAnio { get { return _vencimientoAnio; } set { _vencimientoAnio = value; } }
        [XmlAttribute("dia")]
        public string Dia { get { return _dia; } set { _dia = value; } }
        [XmlAttribute("vencimiento")]
        public string Vencimiento { get { return _vencimiento; } set { _vencimiento = value; } }
        [XmlAttribute("mes")]
        public string Mes { get { return _mes; } set { _mes = value; } }
        [XmlAttribute("anio")]
        public string Anio { get { return _anio; } set { _anio = value; } }
        [XmlAttribute("nombreDocumento")]
        public string NombreDocumento { get { return _nombreDocumento; } set { _nombreDocumento = value; } }
        [XmlAttribute("conductoDeEntrega")]
        public string ConductoDeEntrega { get { return _conductoDeEntrega; } set { _conductoDeEntrega = value; } }
        [XmlAttribute("elaboro")]
        public string Elaboro { get { return _elaboro; } set { _elaboro = value; } }
        [XmlAttribute("trabajador")]
        public string Trabajador { get { return _trabajador; } set { _trabajador = value; } }
        [XmlAttribute("atiende")]
        public string Atiende { get { return _atiende; } set { _atiende = value; } }
        [XmlAttribute("vendedor")]
        public string Vendedor { get { return _vendedor; } set { _vendedor = value; } }
        /// <summary>
        /// The element names are singular while the property types are plural: if a type is a
        /// collection, XmlElement makes each item a repeated element with that name and no wrapper,
        /// otherwise one element with that name is written; a null value writes nothing.
        /// </summary>
        [XmlElement("Otro")]
        public Otros Otros { get { return _otros; } set { _otros = value; } }
        [XmlElement("OrdenCompra")]
        public OrdenesCompra OrdenesCompra { get { return _ordenesCompra; } set { _ordenesCompra = value; } }
        [XmlElement("DocumentoFuente")]
        public DocumentosFuente DocumentosFuente { get { return _documentosFuente; } set { _documentosFuente = value; } }

        [XmlElement("Concepto")]
        public Conceptos Conceptos { get { return _conceptos; } set { _conceptos = value; } }

        string _observaciones;
        string _pagare;
        Moneda _moneda;
        Emisor _emisor;
        Receptor _receptor;

        [XmlAttribute("observaciones")]
        public string Observaciones { get { return _observaciones; } set { _observaciones = value; } }

        [XmlAttribute("pagare")]
        public string Pagare { get { return _pagare; } set { _pagare = value; } }

        /// <summary>
        /// Child elements are written in the order their properties are reflected, which in
        /// practice follows declaration order, so moving these properties can change the element
        /// order in the output and break a schema that fixes that order.
        /// </summary>
        [XmlElement("Moneda")]
        public Moneda Moneda { get { return _moneda; } set { _moneda = value; } }

        [XmlElement("Emisor")]
        public Emisor Emisor { get { return _emisor; } set { _emisor = value; } }

        [XmlElement("Receptor")]
        public Receptor Receptor { get { return _receptor; } set { _receptor = value; } }


        /// <summary>
        /// fechaVencimientoCredito is another date held as text and is independent of the split
        /// vencimiento parts above; no format is applied to it.
        /// </summary>
        [XmlAttribute("fechaVencimientoCredito")]
        public string FechaVencimientoCredito { get { return _fechaVencimientoCredito; } set { _fechaVencimientoCredito = value; } }

        [XmlAttribute("otrasCondiciones")]
        public string OtrasCondiciones { get { return _otrasCondiciones; } set { _otrasCondiciones = value; } }


        [XmlAttribute("leyendaCBB")]
        public string LeyendaCBB { get { return _leyendaCBB; } set { _leyendaCBB = value; } }

        /// <summary>
        /// CartaPorte is an optional child element: leaving it null produces the addenda without
        /// it, and reading XML that lacks it leaves the property null.
        /// </summary>
        [XmlElement("CartaPorte")]
        public CartaPorte CartaPorte { get { return _cartaPorte; } set { _cartaPorte = value; } }

        string _fechaVencimientoCredito;
        string _otrasCondiciones;
        string _leyendaCBB;
        CartaPorte _cartaPorte;

        /// <summary>
        /// Inicializar.
        /// </summary>
        public InformacionAdicionalPuntoDeVenta()
        {
        }
    }
}
