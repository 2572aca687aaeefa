/*
 * Adds an overwrite mode to a TextBox. The Insert key toggles a flag, and while the flag is on,
 * each typed character replaces the one after the caret instead of pushing it along. For each
 * keystroke, KeyDown decides whether the press qualifies and sets _aplicaInsert; the TextChanged
 * that follows reads that flag, deletes the character after the caret and clears it, so the two
 * handlers must run in that order. Focus changes switch the mode off. The public properties expose
 * both flags so outside code can read or force them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelleLio.Silverlight.Controls.Servicios
{
    public class Textbox_Insert
    {
        private TextBox _txt;

        /// <summary>
        /// The overwrite mode itself, which persists across key presses until Insert is pressed
        /// again or focus changes.
        /// </summary>
        private bool _teclaInsert;

        /// <summary>
        /// A one-shot flag that KeyDown sets for each key press and the next TextChanged consumes.
        /// </summary>
        private bool _aplicaInsert;

        /// <summary>
        /// The TextBox's events hold references to this helper, so it lives as long as the TextBox;
        /// nothing here detaches the handlers.
        /// </summary>
        public Textbox_Insert(TextBox txt)
        {
            _txt = txt;
            _txt.KeyDown += _txt_KeyDown;
            _txt.TextChanged += _txt_TextChanged;
            //Se apaga el modo Insert al entrar o salir del control para que no quede activado.
            _txt.GotFocus += _txt_GotFocus;
            _txt.LostFocus += _txt_LostFocus;
        }

        private void _txt_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _teclaInsert = false;
        }

        private void _txt_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _teclaInsert = false; 
        }
        #region Eventos
        private void _txt_KeyDown(object sender, KeyEventArgs e)
        {
            //aqui prende la tecla Insert si esta apagada y viceversa.
            if (e.Key == Key.Insert)
            {
                if (_teclaInsert)
                {
                    _teclaInsert = false;
                    _aplicaInsert = false;
                }
                else
                {
                    _teclaInsert = true;
                    _aplicaInsert = true;
                }
            }

            //Solo aplica si se presionan teclas de numeros, letras o caracteres especiales
            //y no son teclas de navegacion.
            if ((esNumero(e) || esLetra(e) || esCaracterEspecialTeclado(e)) && ( _teclaInsert && !teclaNavegacionAnterior(e)) && !teclaNavegacionSiguiente(e))
            {

                _aplicaInsert = true;
            }
            else
            {
                _aplicaInsert = false;
            }
        }

        private void _txt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // At this point the caret already sits after the character just typed.
            int posicion = _txt.SelectionStart;

            // Example: the text is "abcd" with the caret after 'a'. Typing 'X' gives "aXbcd" with
            // the caret at 2, and the character at index 2, 'b', is removed, leaving "aXcd". At
            // the end of the text there is nothing to overwrite, so the character is just
            // appended.
            if (_teclaInsert && _txt.Text.Length > 0 && posicion < _txt.Text.Length && _aplicaInsert)
            {
                // Joins the text before the caret with the text after the next character, which
                // drops exactly that one character.
                _txt.Text = _txt.Text.Substring(0, posicion) + _txt.Text.Substring(posicion + 1, _txt.Text.Length - (posicion + 1));

                // Assigning Text can move the caret, so it is put back after the typed character.
                _txt.SelectionStart = posicion;
            }
            // Clearing the flag on every change means at most one trim follows each qualifying key
            // press; pastes, deletes and changes made from code find it false.
            _aplicaInsert = false;
        }
        #endregion

        #region Subrutinas
        /// <summary>
        /// Setting this from outside turns overwrite mode on or off without the Insert key, but a
        /// focus change still resets it.
        /// </summary>
        public bool TeclaInsert
        {
            get { return _teclaInsert; }
            set { _teclaInsert = value; }
        }

        public bool AplicaInsert
        {
            get { return _aplicaInsert; }
            set { _aplicaInsert = value; }
        }

        /// <summary>
        /// Rebuilds the A to Z list on every call and matches e.Key against it; each key appears
        /// once, so a match counts exactly 1.
        /// </summary>
        private bool esLetra(KeyEventArgs e)
        {
            bool esLetra = false;
            List<Key> letras;
            letras = new List<Key>();
            letras.Add(Key.A);
            letras.Add(Key.B);
            letras.Add(Key.C);
            letras.Add(Key.D);
            letras.Add(Key.E);
            letras.Add(Key.F);
            letras.Add(Key.G);
            letras.Add(Key.H);
            letras.Add(Key.I);
            letras.Add(Key.J);
            letras.Add(Key.K);
            letras.Add(Key.L);
            letras.Add(Key.M);
            letras.Add(Key.N);
            letras.Add(Key.O);
            letras.Add(Key.P);
            letras.Add(Key.Q);
            letras.Add(Key.R);
            letras.Add(Key.S);
            letras.Add(Key.T);
            letras.Add(Key.U);
            letras.Add(Key.V);
            letras.Add(Key.W);
            letras.Add(Key.X);
            letras.Add(Key.Y);
            letras.Add(Key.Z);

            IEnumerable<Key> letrasEncontrada;
            letrasEncontrada = letras.Where(l => l == e.Key);
            if (letrasEncontrada.ToList().Count == 1)
            {
                esLetra = true;
            }
            // Platform key code 192 also counts as a letter, whatever e.Key reports.
            if (e.PlatformKeyCode == 192)
            {
                esLetra = true;
            }

            return esLetra;
        }

        /// <summary>
        /// Counts top-row and numeric-pad digits, plus the four numeric-pad operator keys, as
        /// numbers.
        /// </summary>
        private bool esNumero(KeyEventArgs e)
        {
            bool esNumero = false;
            List<Key> numeros;
            numeros = new List<Key>();
            numeros.Add(Key.D1);
            numeros.Add(Key.D2);
            numeros.Add(Key.D3);
            numeros.Add(Key.D4);
            numeros.Add(Key.D5);
            numeros.Add(Key.D6);
            numeros.Add(Key.D7);
            numeros.Add(Key.D8);
            numeros.Add(Key.D9);
            numeros.Add(Key.D0);
            numeros.Add(Key.NumPad1);
            numeros.Add(Key.NumPad2);
            numeros.Add(Key.NumPad3);
            numeros.Add(Key.NumPad4);
            numeros.Add(Key.NumPad5);
            numeros.Add(Key.NumPad6);
            numeros.Add(Key.NumPad7);
            numeros.Add(Key.NumPad8);
            numeros.Add(Key.NumPad9);
            numeros.Add(Key.NumPad0);
            numeros.Add(Key.Multiply);
            numeros.Add(Key.Divide);
            numeros.Add(Key.Subtract);
            numeros.Add(Key.Add);

            IEnumerable<Key> numerosEncontrado;
            numerosEncontrado = numeros.Where(l => l == e.Key);
            if (numerosEncontrado.ToList().Count == 1)
            {
                esNumero = true;
            }
            return esNumero;
        }

        /// <summary>
        /// Matches e.PlatformKeyCode, the platform's raw key code, rather than e.Key, against the
        /// listed codes.
        /// </summary>
        private bool esCaracterEspecialTeclado(KeyEventArgs e)
        {
            bool esEspecial = false;
            List<int> esEspecialLista;
            esEspecialLista = new List<int>();

            esEspecialLista.Add(32);//Espacio
            esEspecialLista.Add(187);// signo +
            esEspecialLista.Add(188);// signo ,
            esEspecialLista.Add(189);// signo -
            esEspecialLista.Add(190);// signo .
            esEspecialLista.Add(191);// signo /
            esEspecialLista.Add(219);// signo [
            esEspecialLista.Add(221);// signo ]
            esEspecialLista.Add(222);// signo '

            IEnumerable<int> esEspecialEncontrado;
            esEspecialEncontrado = esEspecialLista.Where(l => l == e.PlatformKeyCode);
            if (esEspecialEncontrado.ToList().Count == 1)
            {
                esEspecial = true;
            }
            return esEspecial;
        }

        /// <summary>
        /// Enter, Down, and Tab with no modifiers count as forward navigation. Marking them handled
        /// stops the key event from routing further.
        /// </summary>
        private bool teclaNavegacionSiguiente(KeyEventArgs e)
        {
            bool esTeclaNavegacion = false;
            switch (e.Key)
            {
                case Key.Enter:
                case Key.Down:
                    esTeclaNavegacion = true;
                    e.Handled = true;
                    break;
                case Key.Tab:
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        esTeclaNavegacion = true;
                        e.Handled = true;
                    }
                    break;
            }
            return esTeclaNavegacion;
        }

        /// <summary>
        /// Escape, Up, and Shift+Tab count as backward navigation. Modifiers must equal Shift
        /// exactly, so Ctrl+Shift+Tab does not match.
        /// </summary>
        private bool teclaNavegacionAnterior(KeyEventArgs e)
        {
            bool esTeclaNavegacion = false;
            switch (e.Key)
            {
                case Key.Escape:
                case Key.Up:
                    esTeclaNavegacion = true;
                    e.Handled = true;
                    break;
                case Key.Tab:
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        esTeclaNavegacion = true;
                        e.Handled = true;
                    }
                    break;
            }
            return esTeclaNavegacion;
        }
        #endregion
    }
}
