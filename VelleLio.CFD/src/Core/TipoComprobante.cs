namespace VelleLio.CFD.Core
{
    public enum TipoComprobante
    {
        ingreso = 1,
        egreso = 2,
        traslado = 3,
        Todos = 0
    }
}
