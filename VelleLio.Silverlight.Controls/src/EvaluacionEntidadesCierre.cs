using System;

namespace VelleLio.Silverlight.Controls
{
    /// <summary>
    /// Tells transaction entities from catalogue ones after a save: a catalogue is kept by its Clave, a transaction
    /// (a document) by its Folio.
    /// </summary>
    public static class EvaluacionEntidadesCierre
    {
        public static bool EsTransaccion(Type tipoEntidad)
        {
            return tipoEntidad != null && tipoEntidad.GetProperty("Folio") != null && tipoEntidad.GetProperty("Clave") == null;
        }
    }
}
