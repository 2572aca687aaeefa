/*
 * Holds one transferred tax as an amount, a tax kind and a rate. Amount and rate are decimals, so
 * arithmetic on them avoids binary floating-point rounding.
 */
namespace VelleLio.CFD.Core
{
    public class ImpuestoTraslado
    {
        #region atributos
        private decimal _importe;
        private TipoImpuestoTraslado _impuesto;
        private decimal _tasa;
        #endregion

        #region Propiedades

        public decimal Importe { get { return _importe; } set { _importe = value; } }

        public TipoImpuestoTraslado Impuesto { get { return _impuesto; } set { _impuesto = value; } }

        public decimal Tasa { get { return _tasa; } set { _tasa = value; } }
        #endregion
    }
}
