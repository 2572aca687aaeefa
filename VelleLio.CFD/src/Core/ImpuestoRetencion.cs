/*
 * Pairs one withheld tax amount with its TipoImpuestoRetencion kind; Impuesto sums Importe for its
 * totals and filters on Impuesto for the IVA and ISR amounts.
 */
namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Undocumented
    /// </summary>
    public class ImpuestoRetencion
    {
        decimal _importe;
        TipoImpuestoRetencion _impuesto;

        /// <summary>
        /// Undocumented
        /// </summary>
        public decimal Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public TipoImpuestoRetencion Impuesto
        {
            get { return _impuesto; }
            set { _impuesto = value; }
        }
    }
}
