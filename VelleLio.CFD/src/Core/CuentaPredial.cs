/*
 * Holds one property-tax account number as text, with no format check; Numero stays null until it
 * is assigned.
 */
#region


#endregion

namespace VelleLio.CFD.Core
{
    public class CuentaPredial
    {
        #region "Campos de la Cuenta Predial"

        private string _numero;
        #endregion
        #region "Propiedades de la Cuenta Predial"
        /// <summary>
        /// Número de la cuenta predial.
        /// </summary>
        public string Numero
        {
            get { return _numero; }
            set { _numero = value; }
        }
        #endregion
    }
}
