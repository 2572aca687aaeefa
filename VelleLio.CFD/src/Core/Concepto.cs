using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using log4net;
using System.Resources;

using VelleLio.CFD;



namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Clase que representa a un Concepto de un Comprobante Fiscal
    /// </summary>
    public class Concepto
    {

        #region "Variables privadas"
        private long _id;
        private decimal _cantidad;
        private string _unidad;
        private string _noIdentificacion;
        private string _descripcion;
        private decimal _valorUnitario;
        /// <summary>
        /// Importe is stored as given and is not recomputed from Cantidad and ValorUnitario, so the
        /// caller must keep it consistent with them.
        /// </summary>
        private decimal _importe;
        private InformacionAduanera _informacionAduanera;
        private CuentaPredial _cuentaPredial;
        private bool _noImprimirEnFactura;
        /// <summary>
        /// This base and TotalIeps are set by the caller and are not derived from Importe anywhere
        /// in this class.
        /// </summary>
        private decimal _subTotalQueGravaIva;
        private decimal _totalIeps;
        private string _tipoIeps;


        //campos para clasificar los datos del concepto
        string _campoUno;
        string _campoDos;
        string _campoTres;
        string _campoCuatro;
        /// <summary>
        /// Kept as text, not a number, so the value survives the XML round trip exactly as it was
        /// written.
        /// </summary>
        string _porcentajeDescuento; //Se maneja un porcentaje de descuento para poder reconstruir el detalle a partir del XML al mostrarlo en el cliente



        string _nombreCorto;
        #endregion

        #region "Propiedades"

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Propiedad temporal que guardara el nombre corto del conceptos
        /// </summary>
        public string NombreCorto
        {
            get { return _nombreCorto; }
            set { _nombreCorto = value; }
        }

        /// <summary>
        /// Propiedad temporal que indicara el porcentaje de descuento para un concepto el cual debera usarse para poder reconstruir la información al mostrarse en la capa de cliente
        /// </summary>
        public string PorcentajeDescuento
        {
            get { return _porcentajeDescuento; }
            set { _porcentajeDescuento = value; }
        }

        /// <summary>
        /// Propiedad temporal que guardara el valor de un primer campo adicional del concepto
        /// </summary>
        public string CampoUno
        {
            get { return _campoUno; }
            set { _campoUno = value; }
        }

        /// <summary>
        /// Propiedad temporal que guardara el valor de un segundo campo adicional del concepto
        /// </summary>
        public string CampoDos
        {
            get { return _campoDos; }
            set { _campoDos = value; }
        }

        /// <summary>
        /// Propiedad temporal que guardara el valor de un tercer campo adicional del concepto
        /// </summary>
        public string CampoTres
        {
            get { return _campoTres; }
            set { _campoTres = value; }
        }

        /// <summary>
        /// Propiedad temporal que guardara el valor de un cuarto campo adicional del concepto
        /// </summary>
        public string CampoCuatro
        {
            get { return _campoCuatro; }
            set { _campoCuatro = value; }
        }

        /// <summary>
        /// Propiedad que indica la cantidad relativa para este concepto
        /// </summary>
        public decimal Cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; }
        }

        /// <summary>
        /// Propiedad que indica la unidad del concepto
        /// </summary>
        public string Unidad
        {
            get { return _unidad; }
            set { _unidad = value; }
        }

        /// <summary>
        /// Propiedad que indica el codigo del concepto que se esta facturando
        /// </summary>
        public string NoIdentificacion
        {
            get { return _noIdentificacion; }
            set { _noIdentificacion = value; }
        }

        /// <summary>
        /// Propiedad que indica la descripcion del concepto que se esta facturando
        /// </summary>
        public string Descripcion
        {
            get { return _descripcion; }
            set { _descripcion = value; }
        }

        /// <summary>
        /// Propiedad que indica el valor del concepto
        /// </summary>
        public decimal ValorUnitario
        {
            get { return _valorUnitario; }
            set { _valorUnitario = value; }
        }

        /// <summary>
        /// Propiedad que indica el importe del subtotal para este concepto
        /// </summary>
        public decimal Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }

        /// <summary>
        /// Propiedad que indica la información aduanera de un concepto
        /// </summary>
        public InformacionAduanera InformacionAduanera
        {
            get { return _informacionAduanera; }
            set { _informacionAduanera = value; }
        }

        /// <summary>
        /// Propiedad que indica la información de la cuenta predial en caso de recibos de arrendamiento
        /// </summary>
        public CuentaPredial CuentaPredial
        {
            get { return _cuentaPredial; }
            set { _cuentaPredial = value; }
        }

        /// <summary>
        /// Propiedad que indica si el concepto se debe imprimir en la factura o no
        /// </summary>
        public bool NoImprimirEnFactura
        {
            get { return _noImprimirEnFactura; }
            set { _noImprimirEnFactura = value; }
        }

        /// <summary>
        /// Propiedad que indicara el subtotal de un concepto que grava iva
        /// </summary>
        public decimal SubTotalQueGravaIva
        {
            get { return _subTotalQueGravaIva; }
            set { _subTotalQueGravaIva = value; }
        }

        /// <summary>
        /// Propiedad que indica el total de ieps
        /// </summary>
        public decimal TotalIeps
        {
            get { return _totalIeps; }
            set { _totalIeps = value; }
        }

        /// <summary>
        /// Propiedad que indica el tipo de ieps
        /// </summary>
        public string TipoIeps
        {
            get { return _tipoIeps; }
            set { _tipoIeps = value; }
        }


        #endregion

        #region "Metodos expuestos"

        /// <summary>
        /// Función para agregar la información aduanera a un concepto
        /// </summary>
        /// <param name="strNumero">Numero de pedimento</param>
        /// <param name="dtFecha">Fecha del pedimento</param>
        /// <param name="iRenglon">Renglon de este concepto (para marcar errores)</param>
        /// <param name="strAduana">Aduana por la que se efectuo la importación</param>
        /// <returns>Retorna un objeto InformacionAduanera que se asocia a este concepto</returns>
        public InformacionAduanera AgregarInformacionAduanera(string strNumero, DateTime? dtFecha, string strAduana, int iRenglon = 0)
        {
            //verificar que tengamos todos loas datos necesarios
            if (string.IsNullOrEmpty(strNumero))
                throw new CFDException("Se requiere el número del documento aduanero que ampara la importación del bien del concepto " + iRenglon, 0);
            // The date is nullable so that a missing date is reported with the row number instead
            // of defaulting silently.
            if (!dtFecha.HasValue)
                throw new CFDException("Se requiere la fecha de expedición del documento aduanero que ampara la importación del bien del concepto " + iRenglon, 0);
            if (string.IsNullOrEmpty(strAduana))
                throw new CFDException("Se requiere la aduana por la que se efectuó la importación del concepto " + iRenglon, 0);
            // Each call replaces any customs information already on the concepto, so only the last
            // pedimento added is kept.
            _informacionAduanera = new InformacionAduanera();
            _informacionAduanera.Numero = strNumero;
            // HasValue was checked above, so this never produces the default date for a null
            // value.
            _informacionAduanera.Fecha = Convert.ToDateTime(dtFecha);
            _informacionAduanera.Aduana = strAduana;
            return _informacionAduanera;
        }

        /// <summary>
        /// Función para agregar la información de la cuenta predial a un concepto
        /// </summary>
        /// <param name="strNumero">Numero de cuenta predial</param>
        /// <param name="iRenglon">Renglon del concepto</param>
        public CuentaPredial AgregarCuentaPredial(string strNumero, int iRenglon = 0)
        {
            //verificar que tengamos los datos necesarios
            if (string.IsNullOrEmpty(strNumero))
                throw new CFDException("Se requiere el número de la cuenta predial del inmueble cubierto en caso de recibos de arrendamiento para el concepto " + iRenglon, 0);
            // Replaces any earlier property-tax account, so only one is kept per concepto.
            _cuentaPredial = new CuentaPredial();
            _cuentaPredial.Numero = strNumero;
            return _cuentaPredial;
        }
        #endregion
    }
}
