/*
 * Tracks the requests of one form and raises FormComplete on the UI dispatcher when the response
 * count catches up with the request count. AjaxRequest increments Peticiones before each post and
 * Respuestas on each completion.
 */
using System;
using System.Windows;

namespace VelleLio.Silverlight.Base
{
    public class RequestManager : DependencyObject
    {

        #region Vars

        private bool _activo = true;
        private int _peticiones;
        private int _respuestas;

        public event EventHandler FormComplete;

        #endregion Vars

        #region Propiedades

        public bool Activo
        {
            get { return _activo; }
            set { _activo = value; }
        }

        public int Peticiones
        {
            get { return _peticiones; }
            set
            {
                _peticiones = value;
            }
        }

        public int Respuestas
        {
            get { return _respuestas; }
            set
            {
                _respuestas = value;

                // Checked only when Respuestas is set. For example, with Peticiones at 3,
                // Respuestas going 1, 2, 3 fires the event at 3.
                if (_respuestas.Equals(_peticiones) && Activo)
                {
                    base.Dispatcher.BeginInvoke(() =>
                    {
                        if (FormComplete != null)
                        {
                            FormComplete(this, new EventArgs());
                        }

                        // Clearing Activo stops later matching counts from raising the event again
                        // unless it is set back to true.
                        Activo = false;
                    });
                }
            }
        }

        #endregion Propiedades

    }
}
