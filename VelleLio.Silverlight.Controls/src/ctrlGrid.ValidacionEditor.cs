/*
 * Handles the end of editing in the grid's inline editor controls. A lost focus raises the
 * cell-lost-focus handler and validates that control, unless a flag skips it once. Finishing a
 * cell validates it, trims CajaTexto text and raises the end-of-cell handler. When the control is
 * the last editor, the whole row is validated before row editing ends. Failed validation returns
 * focus via Foco(150).
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlGrid : UserControl
    {
        #region "Métodos"

        private void edtr_LostFocus(object sender, RoutedEventArgs e)
        {
            UIElement ctrl = (UIElement)sender;
            if (_celdaLostFocus != null)
                _celdaLostFocus(new object[] { sender, ObtenerNumeroColumna(ctrl) }, new EventArgs());
            // When false, validation is skipped for this one lost focus and the flag is re-armed
            // for the next.
            if (_validarLostFocusControlEditor)
            {
                ValidarUnico(ctrl);
            }
            else
            {
                _validarLostFocusControlEditor = true;
            }
        }

        /***********************************************************************************************
         * Función para finalizar la edición de la celda
        ***********************************************************************************************/
        private void FinalizarEdicionCelda(object sender, EventArgs args)
        {
            UIElement ctrl = (UIElement)sender;
            //Validando el de control
            if (ValidarControl((Control)ctrl))
            {
                // Exact type match, so subclasses of CajaTexto are not trimmed.
                if (ctrl.GetType().Equals(typeof(CajaTexto)))
                {
                    if (!string.IsNullOrEmpty(((CajaTexto)ctrl).Text))
                        ((CajaTexto)ctrl).Text = ((CajaTexto)ctrl).Text.TrimStart().TrimEnd();
                }

                if (_finEdicionCelda != null)
                    _finEdicionCelda(new object[] { sender, ObtenerNumeroColumna(ctrl) }, new EventArgs());

                // A true CancelarEdicion skips row validation once and is reset to false.
                if (!CancelarEdicion)
                {

                    ////Validando el último renglón
                    if (ctrl.GetType().GetProperty("EsUltimoControlEditor").GetValue(ctrl, null) != null)
                        if ((bool)ctrl.GetType().GetProperty("EsUltimoControlEditor").GetValue(ctrl, null))
                        {
                            ValidarRenglon((s, a) =>
                            {
                                FinalizarEdicionRenglon(!CancelarEdicion);
                            });
                        }
                }
                else
                    CancelarEdicion = false;
            }
            else
            {
                ((dynamic)ctrl).Foco(150);
            }
        }

        private void ValidarRenglon(EventHandler callback)
        {
            // Stops at the first invalid child and focuses it, so only one control is flagged per
            // attempt.
            foreach (UIElement ctrl in _editor.Children)
                if (!(ValidarControl((Control)ctrl)))
                {
                    ((dynamic)ctrl).Foco(150);
                    CancelarEdicion = false;
                    return;
                }

            // Zero or less means no limit; with a maximum of 5 and IndiceSeleccionado 6, an alert
            // shows and closing it ends editing instead of calling callback.
            if (MaximoRenglones > 0)
            {
                if (IndiceSeleccionado > MaximoRenglones)
                {
                    CajaAlerta.Mostrar(string.Format("El máximo de renglones a capturar son {0}", MaximoRenglones), enumTipoAlerta.warning, callBack: (ss, aa) => { TerminarEdicion(Cancelar: false); }); return;
                }
            }

            callback(this, new EventArgs());
        }

        #endregion
    }
}
