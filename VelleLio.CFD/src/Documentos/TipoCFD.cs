/*
 * Has the same three members and values as EnumTipoComprobanteEmitir, but is a distinct type, so
 * converting between the two needs a cast.
 */
namespace VelleLio.CFD.Documentos
{
    public enum TipoCFD
    {
        Ninguno,
        CFD,
        CFDI
    }
}
