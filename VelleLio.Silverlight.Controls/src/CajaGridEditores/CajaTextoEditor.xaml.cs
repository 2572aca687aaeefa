/*
 * Defines the text box used as an in-cell editor. It limits typed input to Longitud characters by
 * swallowing keys in KeyDown, selects all text when loaded, and can take focus after a delay
 * through Foco.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace VelleLio.Silverlight.Controls.CajaGridEditores
{
    public partial class CajaTextoEditor : TextBox
    {
        /// <summary>
        /// The limit defaults to 100 characters when Longitud is never set.
        /// </summary>
        private int _longitud = 100;
        private enumTipoDato _tipoDato;

        public CajaTextoEditor()
        {
            InitializeComponent();
            // Negative vertical padding and a 16-pixel height keep the box compact.
            Padding = new Thickness(0, -1, 0, -1);
            Height = 16;
            Loaded += new RoutedEventHandler(CajaTextoEditor_Loaded);
            KeyDown += new KeyEventHandler(CajaTextoEditor_KeyDown);
        }

        /// <summary>
        /// Once the text has reached _longitud, any key outside the listed navigation and editing
        /// keys is swallowed, but only when nothing is selected. With Longitud 5 and text "abcde",
        /// typing 'f' is blocked; after selecting "c", typing is allowed because it replaces the
        /// selection.
        /// </summary>
        private void CajaTextoEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (Text.Length >= _longitud)
            {
                if (e.Key != Key.Tab && e.Key != Key.Enter && e.Key != Key.Escape && e.Key != Key.Shift && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Back && e.Key != Key.CapsLock && e.Key != Key.Insert && e.Key != Key.Ctrl)
                {
                    if (SelectionLength == 0)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                }
            }
        }

        private void CajaTextoEditor_Loaded(object sender, RoutedEventArgs e)
        {
            this.SelectAll();
        }

        public int Longitud
        {
            get { return _longitud; }
            set { _longitud = value; }
        }

        /// <summary>
        /// Stored only; the key filter ignores it.
        /// </summary>
        public enumTipoDato TipoDato
        {
            get { return _tipoDato; }
            set { _tipoDato = value; }
        }

        /// <summary>
        /// A delay of 0, the default, becomes 50 ms. Any other value is used as given before Focus
        /// is called.
        /// </summary>
        public void Foco(int milisegundos = 0)
        {
            Base.Tools.TimerUnaSolaVez(milisegundos.Equals(0) ? 50 : milisegundos, (s, a) =>
            {
                this.Focus();
            });
        }
    }
}
