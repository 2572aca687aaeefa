/*
 * Holds the options for a daily fiscal-document report: report kind, name, date range, content and
 * ordering codes, a filter string, page-break flags, and filters by document type, EstadoSAT,
 * company, branch, series and folio. It only stores values; nothing here validates them or builds
 * a query from them. Tipo and EsImpresion are the two properties without a DataMember attribute.
 */
using System;
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{ 
    public class rptDiarioCFUI
    {
        private int _tipo;
        private string _nombreReporte;
        /// <summary>
        /// Nothing here checks that FechaInicio is not later than FechaFin.
        /// </summary>
        private DateTime _fechaInicio;
        private DateTime _fechaFin;
        private int _contenido;
        private int _ordenado;
        private int _ordenadoPor;
        /// <summary>
        /// Held as raw text; this class neither builds nor inspects it.
        /// </summary>
        private string _strWhere;
        /// <summary>
        /// Separate text from FechaInicio and FechaFin and not computed from them, so it can
        /// disagree with the actual range.
        /// </summary>
        private string _rangoFechas;
        private bool _esImpresion;
        private enumTipoReporteDiarioCF _tipoReporte;

        /// <summary>
        /// Para poder hacer el salto de pagina en cuanto al grupo de 1 solo reporte
        /// </summary>
        private bool _saltoEmpresa;
        /// <summary>
        /// Independent of _saltoEmpresa, so both flags can be set at once.
        /// </summary>
        private bool _saltoSucursal;
        /// <summary>
        /// Plain int codes, while the report kind uses the enumTipoReporteDiarioCF enum.
        /// </summary>
        private int _tipoComprobante;
        private int _estadoSAT;
        private string _empresa;
        private string _sucursal;
        private string _serie;
        private string _folio;

        public rptDiarioCFUI() { }

        public int Tipo { get { return _tipo; } set { _tipo = value; } }
        [DataMember]
        public string NombreReporte { get { return _nombreReporte; } set { _nombreReporte = value; } }
        [DataMember]
        public DateTime FechaInicio { get { return _fechaInicio; } set { _fechaInicio = value; } }
        [DataMember]
        public DateTime FechaFin { get { return _fechaFin; } set { _fechaFin = value; } }
        [DataMember]
        public int Contenido { get { return _contenido; } set { _contenido = value; } }
        [DataMember]
        public int Ordenado { get { return _ordenado; } set { _ordenado = value; } }
        [DataMember]
        public int OrdenadoPor { get { return _ordenadoPor; } set { _ordenadoPor = value; } }
        [DataMember]
        public string StrWhere { get { return _strWhere; } set { _strWhere = value; } }
        [DataMember]
        public string RangoFechas { get { return _rangoFechas; } set { _rangoFechas = value; } }
        public bool EsImpresion { get { return _esImpresion; } set { _esImpresion = value; } }
        [DataMember]
        public enumTipoReporteDiarioCF TipoReporte { get { return _tipoReporte; } set { _tipoReporte = value; } }
        [DataMember]
        public bool SaltoEmpresa { get { return _saltoEmpresa; } set { _saltoEmpresa = value; } }
        [DataMember]
        public bool SaltoSucursal { get { return _saltoSucursal; } set { _saltoSucursal = value; } }
        [DataMember]
        public int TipoComprobante { get { return _tipoComprobante; } set { _tipoComprobante = value; } }
        [DataMember]
        public int EstadoSAT { get { return _estadoSAT; } set { _estadoSAT = value; } }
        [DataMember]
        public string Empresa { get { return _empresa; } set { _empresa = value; } }
        [DataMember]
        public string Sucursal { get { return _sucursal; } set { _sucursal = value; } }
        [DataMember]
        public string Serie { get { return _serie; } set { _serie = value; } }
        [DataMember]
        public string Folio { get { return _folio; } set { _folio = value; } }
    }
}
