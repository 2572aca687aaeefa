using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VelleLio.Silverlight.Base;
using System.Reflection;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlCapturaAyuda : Popup
    {
        /// <summary>
        /// Target control, read and written only by reflection, so it must expose TextoAyuda, Name
        /// and either Foco(int) or, for Boton, Focus().
        /// </summary>
        private object _control;
        public ctrlCapturaAyuda(object control)
        {
            InitializeComponent();
            _control = control;
            this.Loaded += new RoutedEventHandler(ctrlCapturaAyuda_Loaded);
            this.Closed += new EventHandler(ctrlCapturaAyuda_Closed);
            this.KeyDown += new KeyEventHandler(ctrlCapturaAyuda_KeyDown);
            // The same handler also serves the Tecla_Rapida event, so the Ctrl+C and Ctrl+N
            // shortcuts run through both key paths.
            Tecla_Rapida += new EventHandler<KeyEventArgs>(ctrlCapturaAyuda_KeyDown);
        }

        /// <summary>
        /// Si el botón presionado fue ctrl+c se manda llamar la función Aceptar y
        /// cuando es ctrl+n se manda a llamar la función Cancelar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlCapturaAyuda_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.C)
            {
                // Control must be the only modifier held; Ctrl+Shift+C falls through and does
                // nothing here.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    e.Handled = true;
                    FuncionAceptar();
                }
            }
            else if (e.Key == Key.N)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    e.Handled = true;
                    FuncionCancelar();
                }
            }
        }

        /// <summary>
        /// Cuando se carga el control obtiene el texto con que cuenta el control
        /// de ayuda y le asigna el título de la ventana suy'o
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlCapturaAyuda_Loaded(object sender, RoutedEventArgs e)
        {
            // Controls without TextoAyuda leave the editor empty and the title unchanged, but
            // still get focus below.
            if (_control.GetType().GetProperty("TextoAyuda") != null)
            {
                txtEditorAyudaControl.Text = _control.GetType().GetProperty("TextoAyuda").GetValue(_control, null).ToString();

                // A Boton shows its caption in Texto, while other controls are expected to carry
                // an Etiqueta property for the title.
                if (_control.GetType() != typeof(Boton))
                {
                    Titulo += _control.GetType().GetProperty("Etiqueta").GetValue(_control, null).ToString();
                }
                else
                {
                    Titulo += _control.GetType().GetProperty("Texto").GetValue(_control, null).ToString();
                }
            }

            txtEditorAyudaControl.Foco(1000);
        }

        /// <summary>
        /// Función asignada al botón Aceptar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void boton1_Boton_Click(object sender, EventArgs e)
        {
            FuncionAceptar();
        }

        /// <summary>
        /// Función que asigna el nuevo texto al control al cual pertenece el texto de ayuda,
        /// se cierra el control y llama un ajaxrequest para que se guarde el texto en la base de datos.
        /// Esto siempre y cuando el usuario haya puesto un texto
        /// </summary>
        private void FuncionAceptar()
        {
            // The nearest BusyIndicator ancestor of the target control names the screen sent to
            // the server.
            BusyIndicator _busy = (BusyIndicator)AdministradorPersistencia.ObtenerPadre(typeof(BusyIndicator), _control, "");

            // If the text is empty or no BusyIndicator parent is found, nothing is saved or sent
            // and the popup just closes.
            if (!string.IsNullOrEmpty(txtEditorAyudaControl.Text) && _busy != null)
            {
                // The control is updated before the request is sent, so it keeps the new text
                // whatever the server answers.
                _control.GetType().GetProperty("TextoAyuda").SetValue(_control, txtEditorAyudaControl.Text, null);

                AjaxRequest peticion = new AjaxRequest
                {
                    Uri = "Config/GuardarAyuda",
                    Params = new Dictionary<string, object>()
                     {
                         {"idControl",_control.GetType().GetProperty("Name").GetValue(_control, null).ToString()},
                         {"pantalla",_busy.Name},
                         {"textoAyuda",txtEditorAyudaControl.Text}
                     }
                };
                
                peticion.Request(null, null);
            }

            // Closing here raises Closed, which returns focus to the target control.
            this.Close();
        }

        /// <summary>
        /// Mientras el control se cierra, se llama alguna(s) funciones que poseen
        /// los controles dependiendo el tipo de éste, esto con el fin de que los
        /// controles no pierdan su comportamiento predeterminado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlCapturaAyuda_Closed(object sender, EventArgs e)
        {
            // A Boton gets focus back through Focus(), any other control through its own Foco
            // method with 200 as the argument.
            if (_control.GetType() != typeof(Boton))
            {
                (_control.GetType().GetMethod("Foco")).Invoke(_control, new object[] { 200 });
            }
            else
            {
                (_control.GetType().GetMethod("Focus")).Invoke(_control, new object[] { });
            }
        }

        /// <summary>
        /// Función asignada al botón Cancelar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelar_Boton_Click(object sender, EventArgs e)
        {
            FuncionCancelar();
        }

        /// <summary>
        /// Cierra el control sin hacer nada en especial.
        /// </summary>
        private void FuncionCancelar()
        {
            this.Close();
        }
    }
}
