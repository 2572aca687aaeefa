/*
 * Defines provider operations: stamping, cancelling, counting, searching, each taking one request
 * object from this namespace, plus a parameterless server-time query.
 */
using System;

namespace VelleLio.CFDI.Core.Interfaces
{
    public interface IPAC
    {
        CFDIResultadoCertificacion Timbrar(CFDITimbrado cfdiTimbrado);
        CFDIResultadoCancelacion Cancelar(CFDITimbradoCancelar cfdiTimbradoCancelar);
        CFDIResultadoTimbres Disponibles(CFDITimbradoDisponibles cfdiTimbradoDisponible);
        DateTime ObtenerFechaServidor();
        CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros);
    }
}
