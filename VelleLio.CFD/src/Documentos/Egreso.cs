/*
 * Egreso document whose save hooks keep the base behavior. After saving, it marks the document
 * Vigente with "OK" when all seven validity flags from the external data are true, and Rechazado
 * otherwise, passing the same SQL transaction.
 */
using VelleLio.CFDI.Core;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Documentos
{
    /// <summary>
    /// Clase generica para generar un Documento Digital
    /// </summary>
    public class Egreso: ComprobanteFiscalBase
    {
        protected override void PreGuardaDocumento()
        {
            base.PreGuardaDocumento();
        }
        protected override void PostGuardaDocumento()
        {
            base.PostGuardaDocumento();            
            // One false flag is enough to reject the document. The status change goes through
            // _sqlTrans, so it shares the save's transaction.
            if (_oDatosExternos.TieneCadenaOriginalValida && _oDatosExternos.TieneCertificadoValido && _oDatosExternos.TieneEncabezadoValido && _oDatosExternos.TieneEstandarCodificacionValida && _oDatosExternos.TieneEstructuraValida && _oDatosExternos.TieneFechaCertificadoValida && _oDatosExternos.TieneSerieFolioValido)
            {
                //Actualizar estatus de documento
                DocumentoBase.CambiarEstatus(_oComprobante.Id, EstatusDoc.Vigente, "OK", _oDatosExternos, _sqlTrans);
            }
            else
            {
                //Actualizar estatus de documento
                DocumentoBase.CambiarEstatus(_oComprobante.Id, EstatusDoc.Rechazado, "Documento rechazado.", _oDatosExternos, _sqlTrans);
            }
        }
    }
}
