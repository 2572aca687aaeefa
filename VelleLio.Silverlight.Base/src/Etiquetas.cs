/*
 * Holds fixed Spanish interface texts as static read-only properties, each returning the same
 * literal on every read.
 */
namespace VelleLio.Silverlight.Base
{
    public static class Etiquetas
    {
        public static string TextoBusy { get { return "Un momento..."; } }
        public static string TextoBotonAceptar { get { return "Aceptar datos."; } }
        public static string TextoBotonCancelar { get { return "Cancelar modificaciones."; } }

    }
}
