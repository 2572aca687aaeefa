/*
 * Declares a minimal dual COM interface: ValidarXml takes a file path and returns a bool, with
 * Resultado and MensajeError as read-only strings.
 */
#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace QuasaRoVB6
{
    [Guid("460C9522-DE98-41B1-BDDB-57A12C374822")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IFachadaValidador
    {
        [ComVisible(true)]
        [DispId(1)]
        string MensajeError { get; }

        [ComVisible(true)]
        [DispId(2)]
        string Resultado { get; }

        [DispId(3)]
        [ComVisible(true)]
        bool ValidarXml(string rutaXml);
    }
}
