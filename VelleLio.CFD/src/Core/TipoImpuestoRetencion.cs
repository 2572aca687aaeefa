/*
 * Lists kinds of withheld tax, where ISR is 0 and IVA is 1.
 */
namespace VelleLio.CFD.Core
{
    public enum TipoImpuestoRetencion
    {
        ISR,
        IVA
    }
}
