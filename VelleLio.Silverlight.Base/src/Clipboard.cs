using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace VelleLio.Silverlight.Base
{
    ///<summary>
    ///Clase ClipBoard, es para manipular desde los controles de Silverlight el portapapeles.
    ///</summary>
    ///<Modificaciones>         
    ///         - 2012-12-18.-Solo se ocupan estas clases ya que aun en Siverlight 5.1 no existe una routed Command para Cortar,Copiar o Pegar en los controles, por eso nos vemos obligados a crear esta clase
    ///</Modificaciones>
    public class ClipBoard
    {
        /// <summary>
        /// Copia el texto seleccionado en la variable de Sistema Clipboard, hemos hecho pruebas y dentro de SS si funciona el copiar-pegar pero al salir de la misma si se podrá pegar en otro control de SS, pero si se podrá pegar en una pantalla externa
        /// </summary>
        /// <param name="control">Control del que se quiere copiar el texto</param>
        public static void Copiar(TextBox control)
        {
            // With no selection, the whole text of the box is copied instead.
            if (control.SelectedText.Length > 0)
            {
                Clipboard.SetText(control.SelectedText);
            }
            else
            {
                Clipboard.SetText(control.Text);
            }
        }
        /// <summary>
        /// Corta el texto seleccionado del control y lo coloca en memoria para poder pegarlo
        /// </summary>
        /// <param name="control">Control al que se le quiere cortar el texto</param>
        public static void Cortar(TextBox control)
        {
            // The text goes to the clipboard before it is removed. The same rule applies as in
            // Copiar: with no selection, the whole box is cleared.
            Copiar(control);
            if (control.SelectedText.Length > 0)
            {
                control.Text=control.Text.Remove(control.SelectionStart,control.SelectionLength);
            }
            else
            {
                control.Text = string.Empty;
            }
        }
        /// <summary>
        /// Pega la informacion que se encuentra el portapapeles en el control que se le indique
        /// </summary>
        /// <param name="control">Control donde se desea pegar la info</param>
        public static void Pegar(object control)
        {
            /// Si el control es del tipo TextBox.
            TextBox control2 = null;
            // This matches the runtime class name "ctrlTexto", not the type, so a plain TextBox is
            // ignored. The cast throws unless that class derives from TextBox.
            if (control.GetType().Name.Equals("ctrlTexto"))
            {
                control2 = (TextBox)control;
                if (Clipboard.ContainsText())
                {
                    string str = Clipboard.GetText();
                    int currentPos = control2.SelectionStart;
                    string fullText = control2.Text;
                    // Selected text is replaced. With no selection, SelectionLength is 0 and the
                    // clipboard text is inserted at the caret.
                    fullText = fullText.Remove(currentPos, control2.SelectionLength);
                    fullText = fullText.Insert(currentPos, str);
                    control2.Text = fullText;
                    // Example: "abcd" with start 1 and length 2, pasting "XYZ", gives "aXYZd" with
                    // "XYZ" selected.
                    control2.Select(currentPos, str.Length); /// seleccione texto nuevamente. Al insertar texto, desmarca la  seleccion actual
                }
            }

            /// Si el control es del tipo PasswordBox
            PasswordBox control3 = null;
            // Only the exact PasswordBox type matches; a subclass is ignored.
            if (control.GetType().Equals(typeof(PasswordBox)))
            {
                control3 = (PasswordBox)control;
                if (Clipboard.ContainsText())
                {
                    string str = Clipboard.GetText();
                    // The whole password is replaced, not inserted at the caret.
                    control3.Password = str;
                }
            }
        }
    }
}
