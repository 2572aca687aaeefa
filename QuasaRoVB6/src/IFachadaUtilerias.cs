/*
 * Declares a dual COM interface with a read-write error string, a string query by rfc and a
 * bool-returning call that saves to a path.
 */
#region

using System.Runtime.InteropServices;

#endregion

namespace QuasaRoVB6
{
    [Guid("FA2C2DBB-1A5E-4629-A41F-CD824C667EBF")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFachadaUtilerias
    {
        /// <summary>
        /// Unlike the other MensajeError members, this one has a setter.
        /// </summary>
        [DispId(1)]
        [ComVisible(true)]
        string MensajeError { get; set; }

        [ComVisible(true)]
        [DispId(2)]
        string GetTimbresRestantes(string rfc);

        [ComVisible(true)]
        [DispId(3)]
        bool GetDocumentoXml(string rfcEmisor, string rfcReceptor, string uuid, string rutaParaGuardar);
    }
}
