using System;

namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Clase que representa a la información aduanera de un concepto de un comprobante fiscal
    /// </summary>
    public class InformacionAduanera
    {
        #region "Variables Privadas"
        private string _numero;
        /// <summary>
        /// Fecha is a non-nullable DateTime, so an object that is never filled in holds
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _fecha;
        private string _aduana;
        #endregion
        #region "Propiedades"

        /// <summary>
        /// Propiedad que indica el numero del pedimento
        /// </summary>
        public string Numero
        {
            get { return _numero; }
            set { _numero = value; }
        }

        /// <summary>
        /// Propiedad que indica la fecha en la que se autorizó el pedimento
        /// </summary>
        public DateTime Fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }

        /// <summary>
        /// Propiedad que indica el nombre de la aduana por la que se efectuó la importación del concepto
        /// </summary>
        public string Aduana
        {
            get { return _aduana; }
            set { _aduana = value; }
        }
        #endregion
    }
}
