/*
 * Picks a PAC client from the namespace name in parametros.PAC and forwards the search for stamped
 * CFDIs to it, returning that client's response unchanged.
 */
using System.Security.Cryptography.X509Certificates;

using VelleLio.CFDI.Core;
using VelleLio.CFDI.Core.Interfaces;

using VelleLio.CFDI.PAC_SF;
using VelleLio.CFDI.PAC_FD;
using VelleLio.CFDI.PAC_ATEB;

namespace VelleLio.CFD.Models
{
    /// <summary>
    /// Servicios del PAC
    /// </summary>
    public class ServiciosPAC
    {
        public CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros)
        {
            IPAC pac = null;

            switch (parametros.PAC)
            {
                case "VelleLio.CFDI.PAC_SF":
                    pac = new VelleLio.CFDI.PAC_SF.PAC();
                    break;
                case "VelleLio.CFDI.PAC_FD":
                    pac = new VelleLio.CFDI.PAC_FD.PAC();
                    break;
                case "VelleLio.CFDI.PAC_ATEB":
                    pac = new VelleLio.CFDI.PAC_ATEB.PAC();
                    break;
            }

            // Any PAC value other than the three listed leaves pac null, so this call throws
            // NullReferenceException.
            CFDIResponseBuscar response = pac.ObtenerCFDIsTimbrados(parametros);

            return response;
        }
    }
}
