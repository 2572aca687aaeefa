/*
 * Handles the income voucher by adding a status update after the base post-save step. Once
 * base.PostGuardaDocumento runs, the voucher is set to Vigente with "OK" when all seven validation
 * flags hold, and to Rechazado otherwise.
 */
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace VelleLio.CFD.Documentos
{
    public class Ingreso : ComprobanteFiscalBase
    {
        protected override void PreGuardaDocumento()
        {
            base.PreGuardaDocumento();
        }

        protected override void PostGuardaDocumento()
        {
            base.PostGuardaDocumento();
            // Same seven checks as EsCFDValido. A missing key counts as passed, so a voucher with
            // no recorded results becomes Vigente.
            if ((_oDatosExternos.TieneCadenaOriginalValida && _oDatosExternos.TieneCertificadoValido &&
                _oDatosExternos.TieneEncabezadoValido && _oDatosExternos.TieneEstandarCodificacionValida
                && _oDatosExternos.TieneEstructuraValida && _oDatosExternos.TieneFechaCertificadoValida
                && _oDatosExternos.TieneSerieFolioValido))
            {
                DocumentoBase.CambiarEstatus(this._oComprobante.Id, EstatusDoc.Vigente, "OK",
                _oDatosExternos, _sqlTrans);
            }
            else
            {
                DocumentoBase.CambiarEstatus(this._oComprobante.Id, EstatusDoc.Rechazado, "Documento rechazado.",
                    _oDatosExternos, _sqlTrans);
            }

        }
    }
}
