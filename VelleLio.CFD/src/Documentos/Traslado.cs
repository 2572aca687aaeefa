using System.Xml.Serialization;
using System.Xml.Schema;
using log4net;
using VelleLio.CFD;


using VelleLio.CFD.Core;
using System.Security.Cryptography.X509Certificates;

using VelleLio.CFD.Generadores;



//COmplementos
using VelleLio.CFD.Core.Complementos.Detallista;

using VelleLio.CFD.Core.Addendas;
using VelleLio.CFD.Core.Addendas.Pemex;
using VelleLio.CFD.Core.Addendas.Coppel;
using VelleLio.CFD.Core.Addendas.VelleLio;
using VelleLio.CFD.Core.Addendas.Pepsico;
using VelleLio.CFD.Core.Addendas.GrupoModelo;


namespace VelleLio.CFD.Documentos
{
    /// <summary>
    /// Clase generica para generar un Documento Digital
    /// </summary>
    public class Traslado: ComprobanteFiscalBase
    {
        /// <summary>
        /// Función que realiza acciones extra antes de generar el documento
        /// </summary>
        protected override void PreGuardaDocumento()
        {
            // Adds nothing beyond the base step; kept so the save sequence has the same shape as
            // the other document types.
            base.PreGuardaDocumento();
        }
        /// <summary>
        /// Función que realiza acciones extra despues de generar el documento
        /// </summary>
        protected override void PostGuardaDocumento()
        {
            base.PostGuardaDocumento();
            // The document is marked Vigente only when all seven validation flags are true; any
            // single false flag marks it Rechazado. The status change runs on _sqlTrans, so it
            // commits or rolls back with the rest of the save.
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
