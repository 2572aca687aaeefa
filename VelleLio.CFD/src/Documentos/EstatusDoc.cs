namespace VelleLio.CFD.Documentos
{
    public enum EstatusDoc
    {
        Pagado = 1,
        Cancelado = 2,
        Vigente = 3,
        Rechazado = 4,
        Impreso = 5,
        Entregado = 6,
        Recibido = 7,
        Aprobado = 8,
        Todos = 0
    }
}
