/*
 * Holds one level-structure record as plain properties: two integers, a string and a list of
 * EtiquetaNivelControl entries. Nothing is computed or checked.
 */
using System.Collections.Generic;

namespace VelleLio.Silverlight.Controls
{
    public class EstructuraNivelControl
    {
        private int _tipo;
        public int Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _estructura;
        public string Estructura
        {
            get { return _estructura; }
            set { _estructura = value; }
        }

        /// <summary>
        /// Starts null, so callers must assign a list before reading or iterating it.
        /// </summary>
        private IList<EtiquetaNivelControl> _nombresNiveles;
        public IList<EtiquetaNivelControl> NombresNiveles
        {
            get { return _nombresNiveles; }
            set { _nombresNiveles = value; }
        }
    }
}
