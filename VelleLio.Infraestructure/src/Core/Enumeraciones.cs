using Spring.Context.Support;
using Microsoft.Win32;
using VelleLio.CFDI.Core;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;

namespace VelleLio.Infraestructure.Core
{
    /// <summary>
    /// Enumerador TipoParche
    /// </summary>
    public enum EnumTipoParche{Ninguna, Fuente, Destino}; 

    /// <summary>
    /// Enumerador Tipo de Movimiento
    /// </summary>
    public enum EnumTipoMovimiento
    { Ninguno, Alta, Cambio, Baja, Descarga, EnvioCorreo, Login, Impresion, EjecucionConsulta, RevocarCancelacion };


    /// <summary>
    /// Enumerador Tipo de acción para realizar en la tabla destino
    /// </summary>
    public enum EnumTipoAccionImportarTabla
    {
        Agregar,
        Actualizar,
        AgregarYActualizar,
        /// <summary>
        /// Here Ninguno is last, at 3, unlike in the movement enumeration.
        /// </summary>
        Ninguno
    }

    /// <summary>
    /// Enumerador Tipo de Archivo
    /// </summary>
    public enum EnumTipoArchivo
    {
        PDF,
        XML,
        PDF_XML,
        Ninguno
    }

    /// <summary>
    /// Enumerador Tipo de Busqueda de Comprobante
    /// </summary>
    public enum EnumTipoBusquedaComprobante
    {
        Emitido, 
        Recibido,
        Ninguno
    }

    
    public enum enumTipoReporteDiarioCF
    {
        Ninguno, Emitido, Recibido
    }
   
}
