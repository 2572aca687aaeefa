/*
 * Wraps a UtileriasWs client for COM callers, catching every exception and putting its message
 * into MensajeError instead of letting it reach the caller. GetTimbresRestantes returns a display
 * string, while GetDocumentoXml reports success as a bool and writes the fetched bytes to disk.
 */
using System;
using System.Runtime.InteropServices;
using QuasaRo.Fachadas;

namespace QuasaRoVB6
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("QuasaRoVB6.FachadaUtilerias")]
    [Guid("48014EFA-50C6-4C53-B4C2-A3CB57C41D8D")]
    public class FachadaUtilerias : IFachadaUtilerias
    {
        private readonly UtileriasWs _fachada;

        public FachadaUtilerias()
        {
            _fachada = new UtileriasWs();
        }

        [ComVisible(true)]
        public string MensajeError { get; set; }

        [ComVisible(true)]
        public string GetTimbresRestantes(string rfc)
        {
            try
            {
                var res = _fachada.GetIdPlanTimbresRestantes(rfc);
                // The response is split on the pipe: "-1" in the first field means the RFC was not
                // found, otherwise the second field is returned, so "5|120" yields "120".
                var split = res.Split(Convert.ToChar("|"));

                if (split[0] == "-1")
                    return "Rfc no encontrado";

                return split[1];
            }
            catch (Exception ex)
            {
                // MensajeError is only set on failure and not cleared on success, so it may still
                // hold an earlier call's message.
                MensajeError = ex.Message;
                return "Ocurrió un error, verifique su conexión a internet";
            }
        }

        [ComVisible(true)]
        public bool GetDocumentoXml(string rfcEmisor, string rfcReceptor, string uuid, string rutaParaGuardar)
        {
            try
            {
                var res = _fachada.GetDocumentoXml(rfcEmisor, rfcReceptor, uuid);
                // A null result means the service found no matching document.
                if (res == null)
                {
                    MensajeError = "No se encontró documento con las especificaciones";
                    return false;
                }

                // WriteAllBytes creates the file or overwrites an existing one at that path.
                System.IO.File.WriteAllBytes(rutaParaGuardar, res);
                return true;
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }
    }
}
