/*
 * Lists kinds of transferred tax. It is a separate type from the retention enum, so comparing
 * their IVA members needs a cast.
 */
namespace VelleLio.CFD.Core
{
    public enum TipoImpuestoTraslado
    {
        IEPS,
        IVA
    }
}
