using System;
using System.Windows;
using System.Windows.Input;

namespace VelleLio.Silverlight.Controls
{
    /// <summary>
    /// Silverlight reports no double click: a press is one when it follows the previous press on the same element
    /// within the system's double-click time and a few pixels of it.
    /// </summary>
    public static class MouseButtonHelper
    {
        private const int TiempoDobleClic = 500;
        private const double Distancia = 4;
        private static DateTime _ultimoClic = DateTime.MinValue;
        private static object _ultimoElemento;
        private static Point _ultimaPosicion;

        public static bool IsDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Point posicion = e.GetPosition(null);
            DateTime ahora = DateTime.Now;
            bool doble = ReferenceEquals(sender, _ultimoElemento)
                && (ahora - _ultimoClic).TotalMilliseconds <= TiempoDobleClic
                && Math.Abs(posicion.X - _ultimaPosicion.X) <= Distancia
                && Math.Abs(posicion.Y - _ultimaPosicion.Y) <= Distancia;
            // A double click is consumed, so a third press starts a new one.
            _ultimoClic = doble ? DateTime.MinValue : ahora;
            _ultimoElemento = sender;
            _ultimaPosicion = posicion;
            return doble;
        }
    }
}
