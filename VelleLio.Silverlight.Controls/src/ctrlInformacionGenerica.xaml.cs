/*
 * A popup that shows an object for editing through LayoutRoot_Fuente's DataContext and keeps a
 * clone made at construction. Accepting compares the object with that clone. If they differ, it
 * marks the optional button bar as modified and, when cajaFecha3 is empty, calls OcultarBaja on
 * the optional persistence manager. It then raises Aceptar_Click with the object as sender.
 * Closing without accepting swaps in the clone and runs the same accept path, so subscribers
 * receive the unedited copy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VelleLio.Silverlight.Base;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlInformacionGenerica : Popup
    {
        #region "Variables"

        private object _entidadInformacionGenerica=null;
        private object _entidadInformacionGenericaInicial = null;
        private BarraBotones _barraBotones = null;
        private AdministradorPersistencia _pManager = null;
        /// <summary>
        /// Set before FuncionAceptar on Accept, so a Closed event that follows does not swap the
        /// clone back in.
        /// </summary>
        private bool _esAceptar = false;
        /// <summary>
        /// The sender is the entity object itself, not this popup; after a cancel it is the clone.
        /// </summary>
        public event EventHandler Aceptar_Click;

        #endregion

        #region "Eventos"

        public ctrlInformacionGenerica(object entidadInformacionGenerica,
            BarraBotones barraBotones = null,
            AdministradorPersistencia pManager=null)
        {
            InitializeComponent();

            _entidadInformacionGenerica = entidadInformacionGenerica;

            _barraBotones = barraBotones;
            _pManager = pManager;

            //Guardar valor inicial
            _entidadInformacionGenericaInicial = Tools.Clonar(entidadInformacionGenerica);

            Loaded += new RoutedEventHandler(ctrlInformacionGenerica_Loaded);
            KeyDown += new KeyEventHandler(ctrlInformacionGenerica_KeyDown);
            this.Tecla_Rapida += new EventHandler<KeyEventArgs>(ctrlInformacionGenerica_KeyDown);
            this.Closed += new EventHandler(ctrlInformacionGenerica_Closed);
        }

        void ctrlInformacionGenerica_Closed(object sender, EventArgs e)
        {
            if (!_esAceptar)
            {
                // Only this field is pointed at the clone; the caller's original object keeps any
                // edits, so subscribers must use the sender of Aceptar_Click to see the restored
                // values.
                _entidadInformacionGenerica = _entidadInformacionGenericaInicial;

                FuncionAceptar();
            }
        }

        void ctrlInformacionGenerica_Loaded(object sender, RoutedEventArgs e)
        {
            //Tomar valores
            LayoutRoot_Fuente.DataContext = _entidadInformacionGenerica;

            EventHandler handler = (s, a) =>
            {
                btnAceptar.Focus();
            };

            // Focus moves to Accept through a one-shot timer 1500 ms after load rather than at
            // once.
            Tools.TimerUnaSolaVez(1500, handler);
        }

        void ctrlInformacionGenerica_KeyDown(object sender, KeyEventArgs e)
        {
           
        }

        #endregion

        #region "Procedimientos y funciones"

        #endregion

        private void btnAceptar_Boton_Click(object sender, EventArgs e)
        {
            _esAceptar = true;

            FuncionAceptar();
        }

        /// <summary>
        /// Both Accept and close-without-accept end here. The bar and persistence-manager steps
        /// also need _esAceptar, so a cancel only raises Aceptar_Click and sets DialogResult.
        /// </summary>
        private void FuncionAceptar()
        {
            //Validar si se cambiaron valores
            if (!Tools.CompararObjetos(_entidadInformacionGenerica.GetType(), _entidadInformacionGenericaInicial, _entidadInformacionGenerica))
            {
                if (_barraBotones != null && _esAceptar)
                {
                    _barraBotones.ModificarBarra(true);

                    EventHandler handler = (ss, aa) =>
                    {
                        _barraBotones.EnviarFoco();
                    };

                    // The bar is refocused through a 500 ms one-shot timer after it is marked
                    // modified.
                    Tools.TimerUnaSolaVez(500, handler);
                }

                if (_pManager != null)
                {
                    if (_esAceptar)
                    {
                        // OcultarBaja is called only when the date box cajaFecha3 is empty.
                        if (string.IsNullOrEmpty(cajaFecha3.Text))
                        {
                            _pManager.OcultarBaja();
                        }
                    }
                }
            }

            if (Aceptar_Click != null)
            {
                Aceptar_Click(this._entidadInformacionGenerica, new EventArgs());
            }

            DialogResult = true;
        }

        private void btnCancelar_Boton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnAceptar_Boton_KeyDown(object sender, EventArgs e)
        {
            // The key arrives as the sender, cast to KeyEventArgs. Escape stops the button's own
            // navigation and sends focus back to cajaFecha3.
            if (((KeyEventArgs)sender).Key.Equals(Key.Escape))
            {
                btnAceptar.CancelarNavegacion = true;

                cajaFecha3.Foco(1);
            }
        }

        private void btnCancelar_Boton_KeyDown(object sender, EventArgs e)
        {
            if (((KeyEventArgs)sender).Key.Equals(Key.Escape))
            {
                btnCancelar.CancelarNavegacion = true;

                cajaFecha3.Foco(1);
            }
        }
    }
}
