/*
 * A button control that wraps an inner button, btnBoton, and adds keyboard behaviour on top of it.
 * Its caption is set as a string in which an underscore marks one letter to underline, and that
 * string is split into three text blocks. Focus changes recolor the inner button and copy
 * TextoAyuda into a help text block found either through Principal or through a popup ancestor.
 * Key presses drive navigation: arrows move among sibling buttons of an enclosing CajaAlerta, and
 * other navigation keys go through EnviarAnterior and EnviarSiguiente. The shortcut key and the
 * mouse click both end in ClickBoton, which raises Boton_Click.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using VelleLio.Silverlight.Base;
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls
{
    public partial class Boton : ControlBase
    {
        //----------------------------------------------------------------------------------------------------------------------
        // Propiedades generales del control
        //----------------------------------------------------------------------------------------------------------------------
        #region Propiedades generales
        char _letraEnter = new char();

        /// <summary>
        /// This key makes the KeyDown handler mark the event handled and raise Boton_Click; it
        /// starts as Key.None.
        /// </summary>
        public Key TeclaRapida
        {
            get { return _teclaRapida; }
            set
            {
                _teclaRapida = value;
            }
        }

        public string Texto
        {
            // Rebuilds the caption from the three text blocks the setter creates, in their child
            // order: prefix, underlined letter, suffix. The letter is put back behind an
            // underscore only when the middle block holds exactly one character, so "_Aceptar"
            // reads back as "_Aceptar" and "Aceptar" as "Aceptar". Before any caption is set the
            // panel has no children, so the indexing throws and the catch returns an empty string.
            get
            {
                string texto = "";
                try
                {
                    StackPanel panelTexto = (StackPanel)btnBoton.Content;
                    TextBlock tb1 = (TextBlock)panelTexto.Children[0];
                    TextBlock tb2 = (TextBlock)panelTexto.Children[1];
                    TextBlock tb3 = (TextBlock)panelTexto.Children[2];
                    string caracter = "";
                    if (tb2.Text.Length == 1) { caracter = "_" + tb2.Text; }
                    texto = string.Format("{0}{1}{2}", tb1.Text, caracter, tb3.Text);
                }
                catch { texto = ""; }
                return texto;
            }
            set
            {
                // Characters before the first underscore go to tb1, the letter right after it goes
                // to the underlined tb3 and to _letraEnter, and the rest go to tb2. Example:
                // "Can_celar" gives "Can", an underlined "c" and "elar".
                string texto = value;
                int controlainicio = 1;
                StackPanel panelTexto = new StackPanel();
                panelTexto.Orientation = Orientation.Horizontal;
                TextBlock tb1 = new TextBlock();
                TextBlock tb3 = new TextBlock();
                TextBlock tb2 = new TextBlock();
                tb3.TextDecorations = TextDecorations.Underline;
                
                for (int i = 0; i < texto.Length; i++)
                {
                    char caracter = texto.ToArray()[i];
                    if (caracter == '_')
                    {
                        _letraEnter = texto.ToArray()[i + 1];
                        tb3.Text = texto.ToArray()[i + 1].ToString();
                        // Skips the marked letter so it is not also appended to tb1 or tb2; from
                        // here on, plain characters go to tb2.
                        i = i + 1;
                        controlainicio = 2;
                    }
                    else
                    {
                        if (controlainicio == 1)
                        {
                            tb1.Text = tb1.Text + caracter.ToString();
                        }
                        else
                        {
                            tb2.Text = tb2.Text + caracter.ToString();
                        }
                    }
                }
                // The underlined block is added in the middle, so the getter finds it at index 1.
                panelTexto.Children.Add(tb1);
                panelTexto.Children.Add(tb3);
                panelTexto.Children.Add(tb2);
                // Replaces the whole content panel, so text blocks from an earlier caption are
                // discarded.
                btnBoton.Content = panelTexto;
            }
        }

        /// <summary>
        /// Accesses through the Boton type read and write the inner button's width.
        /// </summary>
        public Double Width
        {
            get { return btnBoton.Width; }
            set { btnBoton.Width = value; }
        }

        /// <summary>
        /// The enclosing CajaAlerta, filled in on Loaded; when set, Left and Right arrows move
        /// focus among its ItemsBotones instead of using ControlAnterior and ControlSiguiente.
        /// </summary>
        public CajaAlerta CajaAlertaParent
        {
            get { return _cajaAlertaParent; }
            set { _cajaAlertaParent = value; }
        }

        /// <summary>
        /// Name of the control that gets focus on the backward navigation key when this is the last
        /// control; an empty string turns that path off.
        /// </summary>
        public String ControlFocoESC
        {
            get { return _controlFocoESC; }
            set { _controlFocoESC = value; }
        }

        #endregion
        //----------------------------------------------------------------------------------------------------------------------
        // Metodos / Eventos
        //----------------------------------------------------------------------------------------------------------------------
        #region Metodos / Eventos
        public event EventHandler Boton_Click;
        public event EventHandler Boton_KeyDown;
        private Key _teclaRapida;
        CajaAlerta _cajaAlertaParent;
        String _controlFocoESC = "";
        
        public Boton()
        {
            InitializeComponent();
            // Starts with an empty horizontal panel, so Texto reads as empty until a caption is
            // assigned.
            StackPanel panelTexto = new StackPanel();
            panelTexto.Orientation = Orientation.Horizontal;
            btnBoton.Content = panelTexto;

            _teclaRapida = Key.None;
            _controlFocoESC = "";

            KeyDown += new KeyEventHandler(KeyDown_Boton);
            KeyUp += new KeyEventHandler(Boton_KeyUp);
            GotFocus += new RoutedEventHandler(Boton_GotFocus);
            LostFocus += new RoutedEventHandler(Boton_LostFocus);
            Loaded += new RoutedEventHandler(Boton_Loaded);
            // Marking right button down as handled keeps Silverlight from showing its default
            // context menu over the control.
            MouseRightButtonDown += (s, a) =>
            {
                a.Handled = true;
            };
            // Mouse clicks on the inner button and the TeclaRapida key both lead to ClickBoton.
            btnBoton.Click += new RoutedEventHandler(btnBoton_Click);
        }

        /// <summary>
        /// Focuses the inner button after a delay; the default of 0 is treated as 500 milliseconds,
        /// and any other value is passed through unchanged.
        /// </summary>
        public void Foco(int milisegundos = 0)
        {
            Tools.TimerUnaSolaVez(milisegundos.Equals(0) ? 500 : milisegundos, (s, a) =>
            {
                btnBoton.Focus();
            });
        }
        #endregion
        //----------------------------------------------------------------------------------------------------------------------
        // control de carga inicial
        //----------------------------------------------------------------------------------------------------------------------
        #region Carga

        
        void Boton_Loaded(object sender, RoutedEventArgs e)
        {
            // The ancestor lookup and help text assignment are skipped at design time.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                // Replaces any CajaAlertaParent assigned before loading with the ancestor found at
                // load time.
                _cajaAlertaParent = (CajaAlerta)AdministradorPersistencia.ObtenerPadre(typeof(CajaAlerta), this, "");
                // Accept and Cancel captions, with or without the shortcut marker, get the shared
                // help text for those buttons.
                if (Texto == "Aceptar" || Texto == "_Aceptar"){
                    TextoAyuda = VelleLio.Silverlight.Base.Etiquetas.TextoBotonAceptar;
                }
                if (Texto == "Cancelar" || Texto == "_Cancelar"){
                    TextoAyuda = VelleLio.Silverlight.Base.Etiquetas.TextoBotonCancelar;
                }
            }
        }

        #endregion

        #region Metodos Enter - ESC - Colores - FINAL de SINCRONIZACION
        void Boton_LostFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(false);
        }
        void Boton_GotFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(true);
            // With Principal available, the help text goes into its named help block. Otherwise
            // the DockPanel ancestor named dpPopup is searched for its own help block, and in that
            // case nothing is written when the panel or the block is not found.
            if (Principal != null)
            {
                ctrlBloqueTexto txtAyudaAdm = (ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR");
                txtAyudaAdm.Text = TextoAyuda;
            }
            else
            {
                DockPanel PopupP = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
                if (PopupP != null)
                {
                    if (PopupP.FindName("txtAyudaPopup") != null)
                    {
                        ctrlBloqueTexto txtAyudaPop = (ctrlBloqueTexto)PopupP.FindName("txtAyudaPopup");
                        txtAyudaPop.Text = TextoAyuda;
                    }
                }
            }
        }

        void KeyDown_Boton(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Boton_KeyDown != null)
            {
                // Subscribers receive the key arguments as the sender plus empty EventArgs, and
                // they are notified before any navigation below runs.
                Boton_KeyDown(e, new EventArgs());
            }
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                //Si se esta utilizando para un menu en caja alerta
                //Navegar presionando flechas linea por linea
                //------------------------------------------------
                if (CajaAlertaParent != null)
                {
                    // Finds this button's index in ItemsBotones and focuses the previous or next
                    // one. At the first or last index the key is left unhandled and focus does not
                    // wrap.
                    for (int i = 0; i < CajaAlertaParent.ItemsBotones.Count; i++)
                    {
                        if (CajaAlertaParent.ItemsBotones[i].Equals(this))
                        {
                            if (e.Key == Key.Left && i > 0)
                            {
                                CajaAlertaParent.ItemsBotones[i - 1].Focus();
                                e.Handled = true;
                                break;
                            }
                            else if (e.Key == Key.Right && i < CajaAlertaParent.ItemsBotones.Count - 1)
                            {
                                CajaAlertaParent.ItemsBotones[i + 1].Focus();
                                e.Handled = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (this.ControlAnterior != null)
                    {
                        // GetType equality means only neighbours whose type is exactly Boton
                        // qualify, not subclasses.
                        if (e.Key == Key.Left && this.ControlAnterior.GetType() == typeof(Boton))
                        {
                            EnviarAnterior(this.ControlAnterior);
                        }
                    }
                    if (this.ControlSiguiente != null)
                    {
                        if (e.Key == Key.Right && this.ControlSiguiente.GetType() == typeof(Boton))
                        {
                            EnviarAnterior(this.ControlSiguiente);
                        }
                    }
                }
            }
            if (Tools.teclaNavegacionAnterior(e))
            {
                //Caso especial para cajaAlerta solamente
                //debe enviar el foco al control cuyo nombre esta definido en ControlFocoESC
                if (_controlFocoESC != "" && EsUltimoControl)
                {
                    // When this is the last control and ControlFocoESC is set, the backward key
                    // jumps to the named control through EnviarSiguiente. EsUltimoControl is
                    // cleared just for that call and restored afterwards.
                    object controlDestino = ObtenerControl(_controlFocoESC);
                    if (controlDestino != null)
                    {
                        EsUltimoControl = false;
                        EnviarSiguiente(controlDestino);
                        EsUltimoControl = true;
                    }
                }
                else
                {
                    if (!CancelarNavegacion) { 
                        EnviarAnterior(ControlAnterior); 
                    }
                }
                // CancelarNavegacion suppresses only one navigation; it is cleared whenever a
                // navigation key arrives, whether or not the navigation ran.
                CancelarNavegacion = false;
            }
            // This check sits between the backward and forward checks, so a shortcut key that is
            // also a navigation key both clicks and navigates.
            if (e.Key == TeclaRapida)
            {
                e.Handled = true;
                ClickBoton();
            }
            if (teclaNavegacionSiguiente(e))
            {
                if (!CancelarNavegacion) {
                    EnviarSiguiente(ControlSiguiente);
                }
                CancelarNavegacion = false;
            }
        }

        /// <summary>
        /// Down always counts as forward navigation, while Tab counts only with no modifier held,
        /// so Shift+Tab is not treated as forward. Any matching key is also marked handled.
        /// </summary>
        private bool teclaNavegacionSiguiente(KeyEventArgs e)
        {
            bool retVal = false;
            switch (e.Key)
            {
                case Key.Down:
                    retVal = true;
                    e.Handled = true;
                    break;
                case Key.Tab:
                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None)
                    {
                        retVal = true;
                        e.Handled = true;
                    }
                    break;
            }
            return retVal;
        }

        void Boton_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        { }

        void btnBoton_Click(object sender, RoutedEventArgs e)
        {
            ClickBoton();
        }

        void ClickBoton()
        {
            // Raised with this control as the sender; with no subscribers, a click does nothing.
            if (Boton_Click != null) { Boton_Click(this, new EventArgs()); }
        }

        #endregion

        #region metodos colores
        /// <summary>
        /// The focused and unfocused states each use a fixed set of gradient start, gradient end,
        /// border and foreground colors.
        /// </summary>
        void AplicarColorFondo(bool focus)
        {
            if (focus)
            {
                switchBackgound("#7396B8", "#1D4269", "#1D4269", "#FFFFFF");
            }
            else
            {
                switchBackgound("#FFFFFF", "#C7C9CE", "#707070", "#000000");
            }
        }

        private void switchBackgound(string StartColor, string EndColor, string BorderBrushColor, string ForegroundColor)
        {
            // A vertical gradient from top centre to bottom centre. The first stop at 0.39 keeps
            // about the top 39% in the start color before it blends into the end color at the
            // bottom.
            LinearGradientBrush backGroundgradientBrush = new LinearGradientBrush() { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) };

            GradientStop gradientStop = new GradientStop() { Color = Tools.ObtenerColorPorHexa(StartColor), Offset = 0.39 };
            GradientStop gradientStop1 = new GradientStop() { Color = Tools.ObtenerColorPorHexa(EndColor), Offset = 1 };
            
            backGroundgradientBrush.GradientStops.Add(gradientStop);
            backGroundgradientBrush.GradientStops.Add(gradientStop1);

            // New brushes are built on every focus change and replace the inner button's
            // background, foreground and border.
            btnBoton.Background = backGroundgradientBrush;
            btnBoton.Foreground = new SolidColorBrush(Tools.ObtenerColorPorHexa(ForegroundColor));
            btnBoton.BorderBrush = new SolidColorBrush(Tools.ObtenerColorPorHexa(BorderBrushColor));
        }

        #endregion

    }
}
