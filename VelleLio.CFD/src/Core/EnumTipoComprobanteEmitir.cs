/*
 * Lists the kinds of document to issue. Ninguno is 0, so it is the default value.
 */
namespace VelleLio.CFD.Core
{
    public enum EnumTipoComprobanteEmitir
    {
        Ninguno,
        CFD,
        CFDI
    }
}
