/*
 * Plain holder for one level label's number, name and digit count. It has no validation, and
 * values stay 0 or null until set.
 */
namespace VelleLio.Silverlight.Controls
{
    public class EtiquetaNivelControl
    {
        private int _nivel;
        public int Nivel
        {
            get { return _nivel; }
            set { _nivel = value; }
        }
        private string _nombreEtiqueta;
        public string NombreEtiqueta
        {
            get { return _nombreEtiqueta; }
            set { _nombreEtiqueta = value; }
        }
        private int _numeroDigitos;
        public int NumeroDigitos
        {
            get { return _numeroDigitos; }
            set { _numeroDigitos = value; }
        }
    }
}
