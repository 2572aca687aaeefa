using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls
{
    //------------------------------------------------------------------
    /// <summary>
    /// control personalizado de tipo Contraseña que contiene una propiedad 
    /// Password donde almacena la cadena de texto que se ingreso y realiza la 
    /// conversion a caracteres de tipo PasswordChar
    /// </summary>
    //------------------------------------------------------------------
    public partial class ctrlTextoContrasena : TextBox
    {

        #region ----------------- METODOS INICIALIZACION Y COMUNES -----------------
        public ctrlTextoContrasena()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(ctrlTextoContrasena_Loaded);
        }

        void ctrlTextoContrasena_Loaded(object sender, RoutedEventArgs e)
        {
            FontWeight = FontWeights.Bold;
            // Only an empty Password clears Text. A Password set earlier has already masked it.
            if (string.IsNullOrEmpty(Password))
            {
                Text = "";
            }            
            // Hooked here, after the initial clearing, rather than in the constructor.
            TextChanged += new TextChangedEventHandler(ctrlTextoContrasena_TextChanged);
        }

        #endregion

        
        char _passwordChar = '*';
        string _password = "";
        bool _asignarMascara = true;

        /// <summary>
        /// When false, TextChanged does not copy typed text into Password, and assigning Password
        /// does not re-mask.
        /// </summary>
        public bool AsignarMascara
        {
            get { return _asignarMascara; }
            set { _asignarMascara = value; }
        }

        [Category("Propiedades VELLELIO")]
        public char PasswordChar
        {
            get
            {
                return _passwordChar;
            }

            set
            {
                _passwordChar = value;
            }
        }

        [Category("Propiedades VELLELIO")]
        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
                if (AsignarMascara)
                {
                    // Re-masks only. Passing false keeps InicializarConversion from appending Text
                    // to the value just set.
                    InicializarConversion(false);
                }
            }
        }

        /// <summary>
        /// Runs before the TextBox applies the key, so Password is edited first. The typed
        /// character then arrives through TextChanged.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            int _inicio = SelectionStart;
            int Anchoselecion = SelectionLength;

            if (e.Key == Key.Delete || e.Key == Key.Back)//---------------------- DELETE/BACKSPACE
            {
                if (Password.Length > 0)
                {
                    // Inside the text, both keys remove the selection, or one character at the
                    // caret.
                    if (_inicio < Password.Length)
                    {
                        if (e.Key == Key.Back && Anchoselecion == 0)
                        {
                            if (_inicio > 0) { Password = Password.Remove(_inicio - 1, 1); }
                        }
                        else
                        {
                            Password = Password.Remove(_inicio, (Anchoselecion>0) ? Anchoselecion : 1);
                        }
                    }
                    else if (_inicio == Password.Length)//-------------------------------------
                    {
                        //Si el Inicio es igual al tamaño del password es porque el cursor se encuentra al final
                        //- Si es tecla BACKSPACE - remueve el ultimo digito que se encuentra omitido detras del 
                        //cursor y resetea la selección para todo el texto.
                        if (e.Key == Key.Back)
                        {
                            // With the caret at the end, Backspace drops the last character and
                            // returns early, so the TextBox never sees the key.
                            Password = Password.Remove(_inicio - 1, 1);
                            Select(Password.Length + 1, 0);
                            return;
                        }
                    }
                }
            }
            
            if (SelectionLength > 0)
            {
                // A key that will replace the selection removes the selected range from Password
                // first. Navigation, Enter, Tab and Shift leave it.
                if (!e.Key.Equals(Key.End) && !e.Key.Equals(Key.Home) && !e.Key.Equals(Key.Up) 
                    && !e.Key.Equals(Key.Down) && !e.Key.Equals(Key.Left) && !e.Key.Equals(Key.Right) 
                    && !e.Key.Equals(Key.Enter) && !e.Key.Equals(Key.Tab) && !e.Key.Equals(Key.Shift)
                    && !e.Key.Equals(Key.Ctrl) && !e.Key.Equals(Key.Alt) && !e.Key.Equals(Key.PageUp)
                    && !e.Key.Equals(Key.PageDown) && !e.Key.Equals(Key.Escape) && !e.Key.Equals(Key.CapsLock)
                    && !e.Key.Equals(Key.Insert))
                {
                    Password = Password.Remove(SelectionStart, SelectionLength);
                }
            }
            Text = Password;
            // The caret is clamped: caret 5 with a 3-character Password goes to 3.
            Select((_inicio > Password.Length) ? Password.Length : _inicio, 0);
            ConvertirCaracteres();

            
            if (e.Key.Equals(Key.Home))
            {
                //Status: "Home" al presionar la tecla:
                //  shift + home - Seleccionar el texto desde el cursor hasta el inicio
                //  home - Colocar el cursor al inicio del texto
                
                if (System.Windows.Input.Keyboard.Modifiers.Equals(ModifierKeys.Shift))
                {
                    int _selecttion = SelectionStart;
                    SelectionStart = 0;
                    SelectionLength = _selecttion;
                }
                else
                {
                    SelectionStart = 0;
                    SelectionLength = 0;
                }
            }
            else if (e.Key.Equals(Key.End))
            {
                //Status: "End" al presionar la tecla:
                //  shift + end - Seleccionar el texto desde el cursor hasta el final
                //  end - Colocar el cursor al final del texto
                
                if (System.Windows.Input.Keyboard.Modifiers.Equals(ModifierKeys.Shift))
                {
                    SelectionLength = Text.Length - SelectionStart;
                }
                else
                {
                    SelectionStart = Text.Length;
                    SelectionLength = 0;
                }
            }
            

            base.OnKeyDown(e);
        }

        void ctrlTextoContrasena_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (AsignarMascara) { InicializarConversion(); }   
        }

        
        //------------------------------------------------------------------
        /// <summary>
        /// metodo que en un texto inicializar para ingresar mediante la propiedad Password
        /// una cadena con caracteres estandar
        /// este metodo se utiliza al momento de realizar busquedas por campos 
        /// de texto y pleno ingreso de información en el sistema.
        /// </summary>
        //------------------------------------------------------------------
        public void InicializarConversion(bool setear = true)
        {
            // New characters typed before the caret inside the text are inserted there; otherwise
            // the part of Text beyond Password.Length is appended. Example: Password "ab" and
            // Text "**c" give "abc", shown as "***".
            if (this.Text.Length >= Password.Length && setear)
            {
                int nuevos = this.Text.Length - Password.Length;
                int posicion = SelectionStart - nuevos;
                if (posicion >= 0 && posicion < Password.Length)
                {
                    Password = Password.Insert(posicion, this.Text.Substring(posicion, nuevos));
                }
                else
                {
                    Password = Password + this.Text.Substring(Password.Length);
                }
            }
            ConvertirCaracteres();
        }

        
        //------------------------------------------------------------------
        /// <summary>
        /// metodo que realiza la conversion de caracteres de un texto 
        /// estandar T a un texto de tipo passworchars y lo asigna a la prpiedad
        /// Text de la clase TextBox
        /// Conversion * por cada caracter real del texto
        /// </summary>
        //------------------------------------------------------------------
        public void ConvertirCaracteres()
        {
            // Setting Text moves the caret, so it is saved first and clamped to the new length.
            int selectionActual = SelectionStart;
            this.Text = new string(PasswordChar, Password.Length);
            Select((selectionActual > Password.Length) ? Password.Length : selectionActual, 0);
        }

    
    }
}
