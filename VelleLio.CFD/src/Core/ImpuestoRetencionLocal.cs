/*
 * A plain pair of decimal values, Tasa and Importe, with no serialization attributes and no rule
 * tying one to the other.
 */
namespace VelleLio.CFD.Core
{
    public class ImpuestoRetencionLocal
    {
        private decimal _importe;
        private decimal _tasa;

        public decimal Tasa
        {
            get { return _tasa; }
            set { _tasa = value; }
        }

        public decimal Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }
    }
}
