namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Clase que representa a un Impuesto trasladado local de un Comprobante Fiscal
    /// </summary>
    public class ImpuestoTrasladadoLocal
    {

        #region "Variables privadas"
        private decimal _importe;
        /// <summary>
        /// Tasa and Importe are kept separately and Importe is not computed from Tasa here, so the
        /// caller keeps the two consistent.
        /// </summary>
        private decimal _tasa;
        #endregion

        #region "Propiedades"
        /// <summary>
        /// Propiedad que indica la tasa del Impuesto trasladado local
        /// </summary>
        public decimal Tasa
        {
            get { return _tasa; }
            set { _tasa = value; }
        }
        /// <summary>
        /// Propiedad que indica el importe del Impuesto trasladado local
        /// </summary>
        public decimal Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }
        #endregion
    }
}
