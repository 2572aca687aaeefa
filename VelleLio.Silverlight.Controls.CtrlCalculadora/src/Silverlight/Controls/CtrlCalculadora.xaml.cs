/*
 * Implements an adding-machine style calculator control. Button releases and key presses become
 * caption strings that DigitOpertor_Click (or OtherButton_Click for "=" and "C") applies to the
 * running total a, the operand b, the pending Operator and a set of flags, writing each step to a
 * paper tape. Either of two text boxes serves as display, whichever last got focus; steps reach
 * the tape only while txtUno is active, and the tape is kept twice, as strings in lstHistory and
 * as paragraphs in rtBox. After each step formatearMiles groups the integer part with commas and
 * pads the display with five spaces, so readers of the display trim or parse past the padding.
 * Mostrar hosts a new control in a Popup, Cerrar closes it and calls the constructor's callback,
 * and help requests are raised as the MostrarAyuda event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Printing;
using System.Windows.Documents;
using System.Windows.Browser;
using System.Windows.Media;
using VelleLio.SuperCALCULADORA.Core;
using System.Globalization;
using System.Runtime.InteropServices;
using VelleLio.SuperCALCULADORA.Services;
using Microsoft.Expression.Interactivity.Layout;
using System.Windows.Interactivity;
#region SuperCalculadora
namespace VelleLio.Silverlight.Controls
{

    public partial class CtrlCalculadora : UserControl
    {
        /// <summary>
        /// These are per instance, so every CtrlCalculadora keeps its own running total (a), second
        /// operand (b) and pending Operator. State set by one instance is not seen by the others.
        /// </summary>
        double
            a = 0,
            b = 0;

        /// <summary>
        /// Pending operation: "" when none, otherwise "+", "-", "*", "/" or "xⁿ" as set by
        /// DigitOpertor_Click; "=", clearCalculator and the one-step keys that call clearVariables
        /// reset it to "".
        /// </summary>
        string
            Operator = "";

        /// <summary>
        /// lastNum holds the operand typed before the last operator or "=" press; when the same
        /// arithmetic operator is pressed again with no new digits and b is already non-zero, b is
        /// taken from here. Only the C path in OtherButton_Click resets it to 0.
        /// </summary>
        double
            lastNum = 0,

            aTemp = 0,
            bTemp = 0;

        string
            OTemp = "";

        bool
            IsOperatorClickedTemp = false;

        double
            aTempAux = 0,
            bTempAux = 0;

        string
            OTempAux = "";

        /// <summary>
        /// IsOperatorClicked true means the next digit starts a new number: the default branch of
        /// DigitOpertor_Click resets the display to "0" before appending.
        /// </summary>
        bool
            IsOperatorClickedTempAux = false,
            IsFraction = false,
            IsOperatorClicked = false;

        #region Events
        /// <summary>
        /// Delegate passed to the constructor; Cerrar invokes it with this control as sender after
        /// closing the popup and skips it when null.
        /// </summary>
        private event EventHandler _callback;
        private int charIni = 0;
        private int charFin = 0;
        #endregion
        #region API Functions
        [DllImport("user32.Dll", EntryPoint = "RemoveMenu")]
        public static extern IntPtr RemoveMenu(int hMenu, int nPosition, long wFlags);

        [DllImport("User32.Dll", EntryPoint = "GetSystemMenu")]
        public static extern IntPtr GetSystemMenu(int hWnd, bool bRevert);

        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("User32.Dll", EntryPoint = "GetMenuItemCount")]
        public static extern IntPtr GetMenuItemCount(int hMenu);

        [DllImport("User32.Dll", EntryPoint = "DrawMenuBar")]
        public static extern IntPtr DrawMenuBar(int hwnd);

        [DllImport("user32.dll", EntryPoint = "InsertMenu")]
        private static extern bool InsertMenu(IntPtr hMenu, int
        wPosition, int wFlags, int wIDNewItem, string lpNewItem);

        [DllImport("User32.dll", EntryPoint = "HideCaret")]
        private static extern bool HideCaret(IntPtr hWnd);

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr SendMessage(IntPtr window, int message, int wparam, int lparam);

        #endregion
        #region SystemMenu Constantes
        private const int MF_BYPOSITION = 0x400;
        private const int MF_REMOVE = 0x1000;
        private const int MF_DISABLED = 0x00000002;
        private const int MF_STRING = 0x00000000;
        private const int MF_SEPERATOR = 0x00000800;
        private const int WM_SYSCOMMAND = 0x112;
        public const Int32 MF_SEPARATOR = 0x00000800;
        public const int _AyudaSysMenuID = 1000;
        public const int _AcercadeSysMenuID = 1001;
        private const int WM_VSCROLL = 0x115;
        private const int SB_PAGEUP = 2;
        private const int SB_PAGEDOWN = 3;
        #endregion

        /// <summary>
        /// Wires every handler the control needs; callBack may be null. All calculator buttons
        /// share the btn_* handlers through addHandlersButtons, and the key handler is attached to
        /// both text boxes and to the tape, so a key pressed in any of them drives the same
        /// calculator state.
        /// </summary>
        public CtrlCalculadora(EventHandler callBack = null)
        {
            InitializeComponent();
            _callback = callBack;
            this.Loaded += new RoutedEventHandler(CtrlCalculadora_Loaded);
            txtUno.KeyDown += new KeyEventHandler(txtUno_KeyDown);
            txtDos.KeyDown += new KeyEventHandler(txtUno_KeyDown);
            // Runs on every size change of the tape and turns its vertical scrollbar off each
            // time; the tape is scrolled with the wheel or keys instead.
            rtBox.SizeChanged += (s, a) => { ScrollViewer.SetVerticalScrollBarVisibility(rtBox, ScrollBarVisibility.Disabled); };
            rtBox.KeyDown += new KeyEventHandler(txtUno_KeyDown);
            // In Silverlight a right-button press has to be marked handled for the element to
            // receive MouseRightButtonUp and for the plug-in's own context menu to stay hidden;
            // rtBox_MouseRightButtonUp then opens menuDerecho in its place.
            rtBox.MouseRightButtonDown += delegate(object s, MouseButtonEventArgs a) { a.Handled = true; };
            rtBox.MouseRightButtonUp += new MouseButtonEventHandler(rtBox_MouseRightButtonUp);
            // Each menu entry marks its left press handled, so elements above it, including this
            // control with its drag behaviour, receive the press as handled; the entry's action
            // runs on release.
            mnuCopiar.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs a) { a.Handled = true; };
            mnuCopiar.MouseLeftButtonUp += new MouseButtonEventHandler(mnuCopiar_MouseLeftButtonUp);
            mnuImprimir.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs a) { a.Handled = true; };
            mnuImprimir.MouseLeftButtonUp += new MouseButtonEventHandler(mnuImprimir_MouseLeftButtonUp);
            mnuBorrar.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs a) { a.Handled = true; };
            mnuBorrar.MouseLeftButtonUp += new MouseButtonEventHandler(mnuBorrar_MouseLeftButtonUp);
            mnuAyuda.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs a) { a.Handled = true; };
            mnuAyuda.MouseLeftButtonUp += new MouseButtonEventHandler(mnuAyuda_MouseLeftButtonUp);
            // The context menu closes whenever it loses focus or focus moves to either text box,
            // the tape or LayoutRoot; pressing a calculator button also closes it, in
            // btn_MouseLeftButtonDown.
            menuDerecho.LostFocus += delegate(object s, RoutedEventArgs a) { menuDerecho.IsOpen = false; };
            rtBox.GotFocus += delegate(object s, RoutedEventArgs a) { menuDerecho.IsOpen = false; };
            txtUno.GotFocus += delegate(object s, RoutedEventArgs a) { menuDerecho.IsOpen = false; };
            txtDos.GotFocus += delegate(object s, RoutedEventArgs a) { menuDerecho.IsOpen = false; };
            LayoutRoot.GotFocus += delegate(object s, RoutedEventArgs a) { menuDerecho.IsOpen = false; };
            addHandlersButtons(btnC);

            addHandlersButtons(btnDivision);

            addHandlersButtons(btnMultiplicar);

            addHandlersButtons(btnRestar);

            addHandlersButtons(btnSigno);

            addHandlersButtons(btnSiete);

            addHandlersButtons(btnOcho);

            addHandlersButtons(btnNueve);

            addHandlersButtons(btnMas);

            addHandlersButtons(btn1x);

            addHandlersButtons(btnCuatro);

            addHandlersButtons(btnCinco);

            addHandlersButtons(btnSeis);

            addHandlersButtons(btnXn);

            addHandlersButtons(btnSqrt);

            addHandlersButtons(btnUno);

            addHandlersButtons(btnDos);

            addHandlersButtons(btnTres);

            addHandlersButtons(btnPercent);

            addHandlersButtons(btnU);

            addHandlersButtons(btnCero);

            addHandlersButtons(btnPunto);

            addHandlersButtons(btnIgual);

            addHandlersButtons(btnCE);

            addHandlersButtons(btnBack);

            // btnCE already received the shared handlers above, so each of its mouse events runs
            // both sets: the generic ones with the btnLeave, btnDown and btnHover brushes, and
            // these with the btnEnter brushes.
            btnCE.MouseLeave += new MouseEventHandler(btnCE_MouseLeave);
            btnCE.MouseEnter += new MouseEventHandler(btnCE_MouseEnter);
            btnCE.MouseLeftButtonDown += new MouseButtonEventHandler(btnCE_MouseLeftButtonDown);
            btnCE.MouseLeftButtonUp += new MouseButtonEventHandler(btnCE_MouseLeftButtonUp);
            btnAyuda.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs a) { a.Handled = true; };
            btnAyuda.MouseLeftButtonUp += new MouseButtonEventHandler(btnAyuda_MouseLeftButtonUp);
            btnSalir.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs a) { a.Handled = true; };
            btnSalir.MouseLeftButtonUp += new MouseButtonEventHandler(btnSalir_MouseLeftButtonUp);

            // Makes the whole control draggable while keeping it inside its parent's bounds;
            // calculator buttons and menu items mark their presses handled before those presses
            // bubble up here.
            MouseDragElementBehavior b = new MouseDragElementBehavior();
            b.ConstrainToParentBounds = true;
            b.Attach(this);

            // Focus picks the working display: txtUno sets activo, which lets addToHistory write
            // to the tape, while txtDos clears it. Both boxes share the same a, b, Operator and
            // flags, so switching boxes in the middle of a calculation carries the pending
            // operation across.
            txtUno.GotFocus += delegate(object s, RoutedEventArgs a) { display = (TextBox)s; activo = true; };
            txtDos.GotFocus += delegate(object s, RoutedEventArgs a) { display = (TextBox)s; activo = false; };
            AddTooltips();
        }

        public int tipoCalc = 1;
        /// <summary>
        /// True while txtUno is the display; addToHistory records only then, and clearCalculator
        /// uses it to choose which box to reset.
        /// </summary>
        public bool activo = true;
        public bool segunda = false;
        /// <summary>
        /// Starts as a TextBox that is not in the visual tree; CtrlCalculadora_Loaded replaces it
        /// with txtUno, and the GotFocus handlers switch it between the two boxes after that.
        /// </summary>
        TextBox display = new TextBox();
        bool operationRepetedTemp = false;
        bool IsOperandClickedTemp = false;

        bool operationRepetedTempAux = false;
        bool IsOperandClickedTempAux = false;

        string[] memoria = new string[10];
        bool eliminarMemoria = false;
        TextBlock[] lblMem = new TextBlock[10];

        /// <summary>
        /// Set when an operator is pressed a second time without a new operand. The next different
        /// operator or "=" then rewrites the last list line to end in "=" and closes the block with
        /// a total; typing a digit into a number with no decimal point clears it.
        /// </summary>
        bool operationRepeted = false;
        /// <summary>
        /// True once a digit, point or backspace has changed the display since the last operator;
        /// the operator and "=" branches use it to tell a freshly typed operand from a previous
        /// result still on screen.
        /// </summary>
        bool IsOperandClicked = false;
        int checkPrint;
        int tipoCalculadora;
        int numeros;
        int precision;
        int separadorMiles;
        int tema;
        int pantallaInicio;
        int sugerencias;
        int idioma;
        private int textBoxLinesVisible;


        /// <summary>
        /// Command string of the step in progress; DigitOpertor_Click sets it from its argument and
        /// may blank it, as with a second "." or at the end of "=".
        /// </summary>
        string Caption;

        private Popup _popup;

        /// <summary>
        /// Once the visual tree is ready, focuses txtUno and sets it as display directly, without
        /// waiting on its GotFocus handler, then runs formatearMiles so the starting text gets the
        /// same grouping and padding as later values.
        /// </summary>
        private void CtrlCalculadora_Loaded(object sender, RoutedEventArgs e)
        {
            txtUno.Focus();
            Calc_Painted();
            display = txtUno;

            formatearMiles();
        }


        /// <summary>
        /// The popup that hosts this control; Mostrar sets it and Cerrar closes it, so a control
        /// built with the constructor directly must have it assigned before Cerrar runs.
        /// </summary>
        public Popup Popup
        {
            get { return _popup; }
            set { _popup = value; }
        }

        /// <summary>
        /// Copies the current tape selection, or the whole tape when nothing is selected (the
        /// select-all stays in place afterwards), then gives focus back to the active display.
        /// </summary>
        private void mnuCopiar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            menuDerecho.IsOpen = false;
            if (rtBox.Selection.Text.Length == 0) { rtBox.SelectAll(); }
            Clipboard.SetText(rtBox.Selection.Text);
            display.Focus();
        }

        /// <summary>
        /// Prints the tape as plain text: on each PrintPage request the whole tape is selected and
        /// its text put into a new borderless, wrapping TextBox used as the page visual.
        /// HasMorePages is never set, so the job ends after one page; focus returns to the display
        /// when printing ends.
        /// </summary>
        private void mnuImprimir_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            menuDerecho.IsOpen = false;
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += (s, a) =>
            {
                rtBox.SelectAll();
                TextBox Texto = new TextBox();
                Texto.AcceptsReturn = true;
                Texto.TextWrapping = TextWrapping.Wrap;
                Texto.Text = rtBox.Selection.Text;
                Texto.BorderBrush = new SolidColorBrush(Colors.Transparent);
                a.PageVisual = Texto;
            };
            doc.Print("Calculadora");
            doc.EndPrint += (s, a) => { display.Focus(); };
        }

        /// <summary>
        /// Empties only the rich-text tape; lstHistory and the calculation state are left
        /// untouched, unlike the second C press handled in clearCalculator.
        /// </summary>
        private void mnuBorrar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            menuDerecho.IsOpen = false;
            rtBox.Blocks.Clear();
            display.Focus();
        }

        /// <summary>
        /// Opens menuDerecho at the pointer by setting its margin to the click point measured
        /// against LayoutRoot; Copy and Print are disabled while the tape has no paragraphs.
        /// </summary>
        private void rtBox_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var p = e.GetPosition(LayoutRoot);
            menuDerecho.Margin = new Thickness(p.X, p.Y, 0, 0);
            menuDerecho.IsOpen = true;
            if (rtBox.Blocks.Count == 0)
            {
                mnuCopiar.IsEnabled = false;
                mnuImprimir.IsEnabled = false;
            }
            else
            {
                mnuCopiar.IsEnabled = true;
                mnuImprimir.IsEnabled = true;
            }
        }

        private void mnuAyuda_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mostrarAyuda();
        }

        private void Calc_Painted()
        {
        }

        /// <summary>
        /// Creates a control and shows it in a new Popup at offset 0,0. The popup's child is a Grid
        /// sized from the browser's screen.availWidth and screen.availHeight, read through the HTML
        /// bridge, less 20 and 60 pixels (an available width of 1280 gives 1260), and the control
        /// sits in that grid's top-right corner. The returned control already has Popup set, so
        /// Cerrar works on it.
        /// </summary>
        public static CtrlCalculadora Mostrar(EventHandler callBack = null)
        {
            Popup popup = new Popup();
            double w = ((double)HtmlPage.Window.Eval("screen.availWidth")) - 20;
            double h = ((double)HtmlPage.Window.Eval("screen.availHeight")) - 60;
            CtrlCalculadora ctrl = new CtrlCalculadora(callBack);
            Grid back = new Grid();
            back.Width = w;
            back.Height = h;
            back.Children.Add(ctrl);
            // Left presses and releases on the backing grid are marked handled, so the grid's
            // parents see clicks on the empty area around the control as handled.
            back.MouseLeftButtonDown += new MouseButtonEventHandler(delegate(object s, MouseButtonEventArgs a) { a.Handled = true; });
            back.MouseLeftButtonUp += new MouseButtonEventHandler(delegate(object s, MouseButtonEventArgs a) { a.Handled = true; });
            ctrl.HorizontalContentAlignment = HorizontalAlignment.Right;
            ctrl.HorizontalAlignment = HorizontalAlignment.Right;
            ctrl.VerticalContentAlignment = VerticalAlignment.Top;
            ctrl.VerticalAlignment = VerticalAlignment.Top;
            popup.Child = back;
            popup.VerticalOffset = 0;
            popup.HorizontalOffset = 0;
            popup.IsOpen = true;
            ctrl.Popup = popup;
            return ctrl;
        }



        /// <summary>
        /// Each calculator button is a Grid whose first child is a TextBlock holding its caption,
        /// and that caption is the command: "=" and "C" go to OtherButton_Click, and any other
        /// caption goes to DigitOpertor_Click, whose switch matches the exact text, such as "xⁿ" or
        /// "←". A Grid with no children counts as "=". The resting brush is restored first.
        /// </summary>
        void btn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        { 
            Grid btn = (Grid)sender;
            btn.Background = (ImageBrush)Resources["btnLeave"];
            if (btn.Children.Count > 0)
            {
                TextBlock text = (TextBlock)btn.Children[0];
                if (text.Text == "=" || text.Text == "C")
                {
                    OtherButton_Click(text.Text);
                }
                else
                {
                    DigitOpertor_Click(text.Text);
                }
            }
            else
            {
                OtherButton_Click("=");
            }
        }

        /// <summary>
        /// Shows the pressed brush, marks the press handled so the control's drag behaviour above
        /// receives it as handled, and closes any open context menu.
        /// </summary>
        void btn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        { 
            Grid btn =(Grid) sender;
            btn.Background = (ImageBrush)Resources["btnDown"];
            e.Handled = true;
            menuDerecho.IsOpen = false;
        }

        void btn_MouseEnter(object sender, MouseEventArgs e)
        { 
            Grid btn =(Grid) sender;
            btn.Background = (ImageBrush)Resources["btnHover"];
        }

        void btn_MouseLeave(object sender, MouseEventArgs e)
        { 
            Grid btn =(Grid) sender;
            btn.Background = (ImageBrush)Resources["btnLeave"];
        }

        /// <summary>
        /// Gives a button Grid the shared hover, leave, press and release handlers; the release
        /// handler is the one that carries out the button's command.
        /// </summary>
        private void addHandlersButtons(Grid btn)
        {
            btn.MouseLeave += new MouseEventHandler(btn_MouseLeave);
            btn.MouseEnter += new MouseEventHandler(btn_MouseEnter);
            btn.MouseLeftButtonDown += new MouseButtonEventHandler(btn_MouseLeftButtonDown);
            btn.MouseLeftButtonUp += new MouseButtonEventHandler(btn_MouseLeftButtonUp);
        }

        void btnCE_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
           Grid btn = (Grid)sender;
            btn.Background = (ImageBrush)Resources["btnEnterLeave"];
        }

        void btnCE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid btn =(Grid) sender;
            btn.Background = (ImageBrush)Resources["btnEnterDown"];
        }

        void btnCE_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid btn =(Grid) sender;
            btn.Background = (ImageBrush)Resources["btnEnterHover"];
        }

        void btnCE_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid btn =(Grid) sender;
            btn.Background = (ImageBrush)Resources["btnEnterLeave"];
        }

        void btnSalir_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Cerrar();
        }

        /// <summary>
        /// Closes the hosting popup and then, when a callback was given to the constructor, raises
        /// it with this control as sender; Popup must be non-null here.
        /// </summary>
        public void Cerrar()
        {
            Popup.IsOpen = false;
            if (_callback != null)
                _callback(this, new EventArgs());

        }

        void btnAyuda_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mostrarAyuda();
        }

        /// <summary>
        /// Raised through mostrarAyuda by the help button, the context menu entry and F1; with no
        /// subscriber, a help request does nothing.
        /// </summary>
        public event EventHandler MostrarAyuda;

        public void mostrarAyuda()
        {
            if (MostrarAyuda != null) 
                MostrarAyuda(this, new EventArgs());
        }

        /// <summary> Métodos para gestionar la tooltip de los botones
        /// </summary>
        private void AddTooltips()
        {
            // Tooltip texts are fixed Spanish strings; the letter and function keys they mention
            // (S, X, P, R, U, C, F1, Enter, Backspace) are the ones mapped in txtUno_KeyDown, and
            // "C twice" matches the two-press behaviour of clearCalculator.
            ToolTipService.SetToolTip(btnC, new ToolTip()
            {
                Content = "Borrar Captura/total:"
                + "\r\n"
                + "Teclas C ó 0 Enter."
                + "\r\n\r\n"
                + "Borrar Tira sumadora:"
                + "\r\n"
                + "Tecla C dos veces."
            });
            ToolTipService.SetToolTip(btnDivision, new ToolTip()
            {
                Content = "Dividir:"
                + "\r\n" +
                "4/3=1.3333."
            });


            ToolTipService.SetToolTip(btnMultiplicar, new ToolTip()
            {
                Content = "Multiplicar:"
                + "\r\n" +
                "4*3=12."
            });
            ToolTipService.SetToolTip(btnRestar, new ToolTip()
            {
                Content = "Restar:"
                + "\r\n" +
                "4-3=1."
            });
            ToolTipService.SetToolTip(btnSigno, new ToolTip()
            {
                Content = "Cambiar signo:"
                + "\r\n" +
                "4S igual -4."
            });
            ToolTipService.SetToolTip(btnSiete, new ToolTip()
            {
                Content = "7"
            });
            ToolTipService.SetToolTip(btnOcho, new ToolTip()
            {
                Content = "8"
            });
            ToolTipService.SetToolTip(btnNueve, new ToolTip()
            {
                Content = "9"
            });
            ToolTipService.SetToolTip(btnMas, new ToolTip()
            {
                Content = "Sumar:"
                + "\r\n" +
                "4+3=7."
            });
            ToolTipService.SetToolTip(btn1x, new ToolTip()
            {
                Content = "1 entre X:"
                + "\r\n" +
                "4X igual 0.25 (=1/4)."
            });
            ToolTipService.SetToolTip(btnCuatro, new ToolTip()
            {
                Content = "4"
            });
            ToolTipService.SetToolTip(btnCinco, new ToolTip()
            {
                Content = "5"
            });
            ToolTipService.SetToolTip(btnSeis, new ToolTip()
            {
                Content = "6"
            });
            ToolTipService.SetToolTip(btnXn, new ToolTip()
            {
                Content = "Potenciar:"
                + "\r\n" +
                "4P3=64 (=4*4*4)."
            });
            ToolTipService.SetToolTip(btnSqrt, new ToolTip()
            {
                Content = "Raíz cuadrada:"
                + "\r\n" +
                "16R igual 4 (16=4*4)."
            });
            ToolTipService.SetToolTip(btnUno, new ToolTip()
            {
                Content = "1"
            });
            ToolTipService.SetToolTip(btnDos, new ToolTip()
            {
                Content = "2"
            });
            ToolTipService.SetToolTip(btnTres, new ToolTip()
            {
                Content = "3"
            });
            // These examples describe the "%" branch of DigitOpertor_Click: with "*" pending the
            // percentage itself is shown, and with any other operator it is combined with the
            // running total.
            ToolTipService.SetToolTip(btnPercent, new ToolTip()
            {
                Content = "Multiplicando:\t4*10% igual 0.4."
                + "\r\n"
                + "Sumando: \t      4+10% igual 4.4 (=4+0.4)."
                + "\r\n"
                + "Restando:  \t      4-10% igual 3.6 (=4-0.4)."
                + "\r\n"
                + "Dividiendo: \t   4/10% igual 10 (=4/0.4)."
            });
            // 4+10U works out as 4 / (1 - 10/100) = 4 / 0.9, the same formula the "U" branch of
            // DigitOpertor_Click uses.
            ToolTipService.SetToolTip(btnU, new ToolTip()
            {
                Content = "Margen de Utilidad para establecer"
                + "\r\n"
                + "PRECIO a partir del COSTO."
                + "\r\n\r\n"
                + "Sumando:"
                + "\r\n"
                + "4+10U igual 4.4444 (=4/0.9.  0.9=1-10/100)."
            });
            ToolTipService.SetToolTip(btnCero, new ToolTip()
            {
                Content = "0"
            });
            ToolTipService.SetToolTip(btnPunto, new ToolTip()
            {
                Content = "."
            });
            ToolTipService.SetToolTip(btnIgual, new ToolTip()
            {
                Content = "Obtener Total:"
                + "\r\n"
                + "Teclas = o Enter."
            });
            ToolTipService.SetToolTip(btnCE, new ToolTip()
            {
                Content = "Obtener Total:"
                + "\r\n"
                + "Teclas = o Enter."
            });
            ToolTipService.SetToolTip(btnBack, new ToolTip()
            {
                Content = "Retroceder un caracter."
                + "\r\n"
                + "Teclas Retroceso o Suprimir."
            });
            ToolTipService.SetToolTip(rtBox, new ToolTip()
            {
                Content = "Para navegar por la tira sumadora"
                + "\r\n"
                + "moverse con el Scroll del Ratón o"
                + "\r\n"
                + "con teclas de navegación."
            });
            ToolTipService.SetToolTip(btnSalir, new ToolTip()
            {
                Content = "Cerrar."
            });
            ToolTipService.SetToolTip(btnAyuda, new ToolTip()
            {
                Content = "Mostrar ayuda."
                + "\r\n" +
                "Tecla F1."
            });

        }

        /// <summary>
        /// Shared KeyDown handler for txtUno, txtDos and the tape. Digits come from the top row or
        /// the number pad, arithmetic operators only from the number pad, and letters pick
        /// functions: R root, U margin, P power, X reciprocal, S sign, C clear.
        /// </summary>
        private void txtUno_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.D0: // cero
                case Key.NumPad0:
                    DigitOpertor_Click("0");
                    break;
                case Key.D1: // uno
                case Key.NumPad1:
                    DigitOpertor_Click("1");
                    break;
                case Key.D2: // dos
                case Key.NumPad2:
                    DigitOpertor_Click("2");
                    break;
                case Key.D3: // tres
                case Key.NumPad3:
                    DigitOpertor_Click("3");
                    break;
                case Key.D4: // cuatro
                case Key.NumPad4:
                    DigitOpertor_Click("4");
                    break;
                case Key.D5: // cinco
                case Key.NumPad5:
                    DigitOpertor_Click("5");
                    break;
                case Key.D6: // seis
                case Key.NumPad6:
                    DigitOpertor_Click("6");
                    break;
                case Key.D7: // siete
                case Key.NumPad7:
                    DigitOpertor_Click("7");
                    break;
                case Key.D8: // ocho
                case Key.NumPad8:
                    DigitOpertor_Click("8");
                    break;
                case Key.D9: // nueve
                case Key.NumPad9:
                    DigitOpertor_Click("9");
                    break;
                case Key.Multiply: // multiplicar
                    DigitOpertor_Click("*");
                    break;
                case Key.Divide: // dividir
                    DigitOpertor_Click("/");
                    break;
                case Key.Add: // sumar
                    DigitOpertor_Click("+");
                    break;
                case Key.Subtract: // restar
                    DigitOpertor_Click("-");
                    break;
                case Key.R: // raiz cuadrada
                    DigitOpertor_Click("√");
                    break;
                case Key.Decimal: // punto decimal
                    DigitOpertor_Click(".");
                    break;
                case Key.U: // obtener utilidad
                    DigitOpertor_Click("U");
                    break;
                // Enter goes straight to DigitOpertor_Click("="); OtherButton_Click would forward
                // "=" to the same place.
                case Key.Enter: // obtener total
                    DigitOpertor_Click("=");
                    break;
                case Key.P: // exponenciar
                    DigitOpertor_Click("xⁿ");
                    break;
                case Key.X: // uno entre X
                    DigitOpertor_Click("¹⁄x");
                    break;
                case Key.S: // cambiar signo
                    DigitOpertor_Click("±");
                    break;
                // C goes through OtherButton_Click, so lastNum is reset along with the
                // clearCalculator step.
                case Key.C: // borrar
                    OtherButton_Click("C");
                    break;
                
                case Key.Back: // retroceder un caracter
                    backSpace();
                    break;

                case Key.F1: // mostrar ayuda
                    mostrarAyuda();
                    break;
                // The cases from here down have empty bodies and behave exactly like keys the
                // switch does not list, since every key ends up marked handled below.
                case Key.Tab:
                    break;
                case Key.A:
                    break;
                case Key.B:
                    break;
                case Key.D:
                    break;
                case Key.E:
                    break;
                case Key.F:
                    break;
                case Key.G:
                    break;
                case Key.H:
                    break;
                case Key.I:
                    break;
                case Key.J:
                    break;
                case Key.K:
                    break;
                case Key.L:
                    break;
                case Key.M:
                    break;
                case Key.N:
                    break;
                case Key.O:
                    break;
                case Key.Q:
                    break;
                case Key.T:
                    break;
                case Key.V:
                    break;
                case Key.W:
                    break;
                case Key.Y:
                    break;
                case Key.Z:
                    break;
                case Key.F2:
                    break;
                case Key.F3:
                    break;
                case Key.F4:
                    break;
                case Key.F5:
                    break;
                case Key.F6:
                    break;
                case Key.F7:
                    break;
                case Key.F8:
                    break;
                case Key.F9:
                    break;
                case Key.F10:
                    break;
                case Key.F11:
                    break;
                case Key.F12:
                    break;
            }
            // Marking every key handled stops the focused TextBox from inserting or deleting text
            // on its own, so the display changes only through the calculator methods.
            e.Handled = true;
        }

        /// <summary> Función que ejecuta los diversos objetos y dependiendo del botón presionado ejecuta lo dispuesto.
        /// </summary>
        /// <param name="sender"></param>
        public void DigitOpertor_Click(Object sender)
        {
            // Any exception in a step, such as double.Parse failing on the display text, is
            // swallowed by the empty catch below; fields already changed during that step keep
            // their new values and the final formatearMiles call is skipped.
            try
            {
                //Establecemos como título de este boton cada vez que se presiona alguno y formateamos el TextBox
                Caption = sender.ToString();
                // The four arithmetic operators run like an adding machine, "=" closes a
                // calculation with a total line, "±", "¹⁄x", "%", "U", "√" and "xⁿ" act on the
                // displayed value, "←" deletes a character, and any other caption is typed in as a
                // digit or point.
                switch (Caption)
                {
                    case "+":
                    case "-":
                    case "*":
                    case "/":
                        if (IsOperandClicked) { lastNum = double.Parse(display.Text); }

                        // Repeat: the same operator pressed again with no new digits. b comes from
                        // the display while b is still 0 and from lastNum otherwise; on a fresh
                        // start "4 + +" gives b = 4 and a = Resultado(4, 4, "+"). The operand is
                        // listed with the operator and operationRepeted is set.
                        if (Operator == Caption && !IsOperandClicked)
                        {
                            if (b == 0) b = double.Parse(display.Text); else b = lastNum;
                            display.Text = Operaciones.Resultado(a, b, Operator).ToString();
                            a = Operaciones.Resultado(a, b, Operator);
                            IsOperatorClicked = true;
                            addToHistory(b.ToString(), Operator);
                            operationRepeted = true;
                        }
                        else
                        {
                            // Ends a repeat run: the last character of the last list line is
                            // swapped for "=" (String.Replace changes every occurrence of that
                            // character in the line), a total and a blank line close the block,
                            // and a new block starts from the displayed value under the new
                            // operator. Only lstHistory is rewritten; the rtBox paragraph keeps
                            // its text.
                            if (operationRepeted == true)
                            {
                                var temp = lstHistory.Items[lstHistory.Items.Count - 1].ToString();
                                lstHistory.Items[lstHistory.Items.Count - 1] = temp.Replace(temp.Substring(temp.Length - 1), "=");
                                addToHistory(display.Text, "T");
                                addToHistory("blank", "");
                                operationRepeted = false;
                                a = double.Parse(display.Text); 
                                Operator = Caption; 
                                IsOperatorClicked = true;
                                addToHistory(display.Text, Operator); 
                            }
                            else
                            {
                                if (Operator != "")
                                {
                                    // Same operator after a new operand: running-total mode. The
                                    // operand is listed with the operator and folded into a with
                                    // no total line, so "4 + 3 +" shows Resultado(4, 3, "+") and
                                    // waits for the next operand.
                                    if (Operator == Caption)
                                    {
                                        addToHistory(display.Text, Caption);
                                        b = double.Parse(display.Text);
                                        a = Operaciones.Resultado(a, b, Operator);
                                        display.Text = a.ToString();
                                    }
                                    else
                                    {
                                        // Operator changed with no new operand: the displayed
                                        // value is closed as a total and reopened as the first
                                        // line of a new block under the new operator; a keeps its
                                        // value.
                                        if (!IsOperandClicked)
                                        {
                                            addToHistory(display.Text, "T");
                                            addToHistory("blank", "");
                                            addToHistory(display.Text, Caption);
                                        }
                                        else
                                        {
                                            // Operator changed after a new operand: the pending
                                            // calculation is finished first. For "4 + 3 *" the
                                            // list gets "3 =", the result as a total, a blank line
                                            // and the result again under "*", and that result
                                            // becomes the new a.
                                            b = double.Parse(display.Text);
                                            display.Text = b.ToString();
                                            addToHistory(display.Text, "=");
                                            a = Operaciones.Resultado(a, b, Operator);
                                            display.Text = a.ToString();
                                            addToHistory(display.Text, "T");
                                            addToHistory("blank", "");
                                            addToHistory(display.Text, Caption);
                                        }
                                    }
                                    Operator = Caption;
                                    IsOperatorClicked = true;
                                }
                                else
                                {
                                    // No operator pending: the displayed value becomes the first
                                    // operand a and opens a block on the tape.
                                    a = double.Parse(display.Text);
                                    Operator = Caption;
                                    IsOperatorClicked = true;
                                    addToHistory(display.Text, Operator);
                                }
                            }
                        }
                        // The operand has been used up; until a digit is typed, the next operator
                        // or "=" treats the display as a previous result.
                        IsOperandClicked = false;
                        IsFraction = false;
                        break;

                    case "=":
                        if (IsOperandClicked) { lastNum = double.Parse(display.Text); }//varible para repetir la ultima operacion
                        // After a repeat run, "=" only relabels the last list line and adds the
                        // total, because the display already shows the result.
                        if (operationRepeted == true)
                        {
                            var temp = lstHistory.Items[lstHistory.Items.Count - 1].ToString();
                            lstHistory.Items[lstHistory.Items.Count - 1] = temp.Replace(temp.Substring(temp.Length-1), "=");
                            addToHistory(display.Text, "T");
                            addToHistory("blank", ""); 
                            operationRepeted = false;
                        }
                        else
                        {
                            // The test needs both a of 0 and no operator; the displayed number is
                            // then listed as a calculation of its own, with "=", total and blank
                            // lines.
                            if (a == 0 && Operator == "")
                            {
                                addToHistory(display.Text, Caption);
                                addToHistory(display.Text, "T");
                                addToHistory("blank", "");
                            }
                            else
                            {
                                // No new operand since the operator: the display is recorded as
                                // the total without computing anything.
                                if (!IsOperandClicked)
                                {
                                    addToHistory(display.Text, "T");
                                    addToHistory("blank", "");
                                }
                                else
                                {
                                    // New operand: it is listed with "=", the pending operation is
                                    // applied and the result shown as the total. Unlike the
                                    // operator branches, this path does not store the result in a.
                                    b = double.Parse(display.Text);
                                    addToHistory(display.Text, Caption);
                                    double tempo = Operaciones.Resultado(a, b, Operator);
                                    display.Text = tempo.ToString();
                                    addToHistory(display.Text, "T");
                                    addToHistory("blank", "");
                                }
                            }
                        }
                        // Every "=" leaves no operator pending and sets IsOperatorClicked, so the
                        // next digit starts a new number; a and b keep their values.
                        Operator = "";
                        Caption = "";
                        IsOperatorClicked = true;
                        IsOperandClicked = false;
                        IsFraction = false;
                        break;

                    // Sign change only alters the display text; a, b and the tape are left as they
                    // are.
                    case "±":
                        display.Text = display.Text.Trim();
                        display.Text = Operaciones.CambiarSigno(display.Text);
                        break;

                    // Reciprocal is a complete calculation of its own: it lists "1 /", the display
                    // with "=", the result as a total and a blank line, then clearVariables drops
                    // any pending operator.
                    case "¹⁄x":
                        addToHistory("1", "/");
                        addToHistory(display.Text, "=");
                        display.Text = display.Text.Trim();
                        display.Text = Operaciones.Resultado(1, double.Parse(display.Text), "/").ToString();
                        addToHistory(display.Text, "T");
                        addToHistory("blank", "");
                        clearVariables();
                        break;

                    // The displayed number is turned into a share of a by Operaciones.Porcentaje.
                    // With "*" pending that share is the answer; with any other operator it is
                    // combined with a by Resultado. clearVariables then ends the calculation.
                    case "%":
                        b = Operaciones.Porcentaje(a, double.Parse(display.Text));
                        if (Operator == "*")
                        {
                            addToHistory(display.Text, "%");
                            display.Text = b.ToString();
                            addToHistory(display.Text, "T");
                            addToHistory("blank", "");
                        }
                        else
                        {
                            addToHistory(display.Text, "%");
                            display.Text = Operaciones.Resultado(a, b, Operator).ToString();
                            addToHistory(display.Text, "T");
                            addToHistory("blank", "");
                        }
                        clearVariables();
                        break;

                    // Price from cost and margin: a holds the cost and the display the margin
                    // percent, so b = a / (1 - b / 100). For "4 + 10 U" that is 4 / (1 - 0.1) = 4
                    // / 0.9 ≈ 4.4444. The pending operator is not read; with a of 0 the result is
                    // 0, and a margin of 100 divides by zero, which for doubles gives infinity or
                    // NaN rather than throwing.
                    case "U":
                        addToHistory(display.Text, "U");
                        b = double.Parse(display.Text);
                        b = (a / (1 - (b / 100)));
                        display.Text = b.ToString();
                        addToHistory(display.Text, "=");
                        addToHistory("blank", "");
                        clearVariables();
                        break;

                    // The root is taken only when the display parses to more than -1; otherwise
                    // nothing is recorded and the pending state stays as it was. Resultado
                    // receives the value as its first argument and 0 as its second.
                    case "√":
                        if (double.Parse(display.Text) > -1)
                        {
                            display.Text = display.Text.Trim();
                            addToHistory(display.Text, "√");
                            display.Text = Operaciones.Resultado(double.Parse(display.Text), 0, "√").ToString();
                            addToHistory(display.Text, "T");
                            addToHistory("blank", "");
                            clearVariables();
                        }
                        break;

                    // Power only records the base: the display becomes a with "xⁿ" pending, and
                    // the exponent is applied later when "=" or another operator calls
                    // Resultado(a, b, "xⁿ"). Pressing it again while "xⁿ" is already pending does
                    // nothing.
                    case "xⁿ":
                        if (Operator != "xⁿ")
                        {
                            a = double.Parse(display.Text);
                            Operator = Caption;
                            IsOperatorClicked = true;
                            addToHistory(display.Text, Operator);
                        }
                        break;

                    case "←":
                        backSpace();
                        break;

                    // Digits and the point. After an operator or a result the display restarts at
                    // "0", and a second point is dropped by blanking Caption. Appending stops once
                    // the trimmed text, separators included, reaches 18 characters: 13 digits
                    // group to 17 ("1,234,567,890,123"), so a 14th digit is still taken, and 14
                    // digits make 18, which caps whole numbers at 14 digits.
                    default:
                        display.Text = display.Text.Trim();
                        if (IsOperatorClicked)
                        {
                            display.Text = "0";
                        }

                        if (display.Text.IndexOf(".") > 0 && Caption == ".")
                        {
                            Caption = "";
                        }
                        // A display of exactly "0" is replaced rather than appended to, so no
                        // leading zeros pile up; a point turns it into "0.".
                        if (display.Text != "0")
                        {
                            if (display.Text.Length < 18)
                            {
                                display.Text = display.Text + Caption;
                            }
                        }
                        else
                        {
                            if (Caption == ".")
                            {
                                display.Text = "0.";
                            }
                            else
                            {
                                if (display.Text.Length < 18)
                                {
                                    display.Text = Caption;
                                }
                            }
                        }
                        // Typing a whole-number digit ends any repeat run, so the next operator
                        // starts normally instead of relabelling the last history line.
                        if (Caption != "." && display.Text.IndexOf(".") == -1)
                        {
                            formatearMiles();
                            operationRepeted = false;
                        }
                        IsOperandClicked = true;
                        IsOperatorClicked = false;
                        break;
                }
                // Every branch that does not throw reaches this call, so the display ends each
                // step grouped and padded with five trailing spaces.
                formatearMiles();
            }
            catch
            {
            }
        }

        /// <summary> Función similar a DigitOperator, con la diferencia de serializar los objetos especiales (=,Back y C)
        /// </summary>
        /// <param name="sender"></param>
        public void OtherButton_Click(Object sender)
        {
            // This local Caption hides the Caption field, so this method never changes the field.
            string Caption = sender.ToString();
            switch (Caption)
            {
                case "=":
                    DigitOpertor_Click("=");
                    break;

                // C also resets lastNum, which clearCalculator itself does not touch.
                case "C":
                    clearCalculator();
                    lastNum = 0;
                    break;

                // Any other caption removes the last character of the raw display text: if the
                // text ends in "." the character before the point goes and the point stays ("12."
                // becomes "1."), and a text of two characters or fewer becomes "0.". The text is
                // not trimmed here, so trailing padding counts toward its length.
                default:
                    if (display.Text.Length > 2)
                    {
                        if (display.Text.Substring(display.Text.Length - 1) == ".")
                        {
                            display.Text = display.Text.Substring(0, display.Text.Length - 2) + ".";
                        }
                        else
                        {
                            display.Text = display.Text.Substring(0, display.Text.Length - 1);
                        }
                    }
                    else
                    {
                        IsFraction = false;
                        display.Text = "0.";
                    }
                    break;
            }
        }

        /// <summary> Función para limpiar las variables y poder repetir la operación y evaluar la factibilidad del mismo
        /// </summary>
        public void clearVariables()
        {
            // Ends a calculation that finished in one step (%, U, √, ¹⁄x): a, b, Operator and
            // Caption are reset, and IsOperatorClicked is set so the next digit replaces the
            // result shown. operationRepeted, IsOperandClicked and lastNum keep their values.
            a = 0;
            b = 0;
            Operator = "";
            Caption = "";
            IsOperatorClicked = true;
            IsFraction = false;
        }

        /// <summary> Función para retroceder un caracter
        /// </summary>
        private void backSpace()
        {
            // Removes the last character of the trimmed text, then formatearMiles regroups what
            // remains: "1,234" becomes "1,23", which parses as 123 and is shown as "123". A single
            // character or "0" becomes "0" and stops counting as an operand; "-5" leaves a lone
            // "-", which formatearMiles turns back into "0".
            display.Text = display.Text.Trim();
            if (display.Text != "0" && display.Text.Length > 1)
            {
                display.Text = display.Text.Substring(0, display.Text.Length - 1);
                IsOperandClicked = true;
                IsOperatorClicked = false;
            }
            else
            {
                display.Text = "0";
                IsOperandClicked = false;
            }
            formatearMiles();
        }

        /// <summary> Función para formatear a pares de tres los números mayores de 999
        /// </summary>
        public void formatearMiles()
        {
            string resultado;
            // Only the integer part is regrouped; the fractional part is appended as typed, so
            // "1234567.50" becomes "1,234,567.50" and trailing zeros survive. The integer part may
            // already hold ',' from an earlier pass. It is parsed with the invariant culture, so
            // ',' is always read back as the group separator.
            string[] arrayAux = display.Text.Split('.');//Tomamos los digitos de la parte entera

            // An empty or bare "-" integer part is not parsed and gives "". Examples: "1234567"
            // becomes "1,234,567", and "0" stays "0" because the pattern ends in a 0 placeholder.
            if (arrayAux[0] != "" && arrayAux[0] != "-")
                resultado = double.Parse(arrayAux[0], System.Globalization.CultureInfo.InvariantCulture).ToString("###,###,###,###,###,##0", System.Globalization.CultureInfo.InvariantCulture);
            else
                resultado = "";
            // Text after the first point is reattached unchanged; with more than one point only
            // the piece between the first and second survives.
            if (arrayAux.Length > 1) display.Text = resultado + "." + arrayAux[1];
            else display.Text = resultado;
            if (display.Text == "") display.Text = "0";
            display.Text = display.Text.Trim();
            // Five trailing spaces pad every formatted display; clearCalculator writes "0     " in
            // the same shape.
            display.Text = display.Text + "     ";
        }

        /// <summary> Función para poner en cero la tira sumadora
        /// </summary>
        public void clearCalculator()
        {
            // With txtUno active, C works in two presses. If the display is not 0, the first press
            // only resets it to "0     " and the entry flags; once it shows 0 and the tape holds
            // more than one paragraph, the next press clears rtBox, lstHistory, a, b and the
            // pending operator. The tape test runs before the reset, so one press never does both,
            // and with one paragraph or none a press at 0 changes nothing.
            if (activo)
            {
                if (rtBox.Blocks.Count > 1 && txtUno.Text.Trim() == "0")
                {
                    rtBox.Blocks.Clear();
                    a = 0;
                    b = 0;
                    IsOperandClicked = false;
                    IsOperatorClicked = false;
                    operationRepeted = false;
                    IsFraction = false;
                    Operator = "";
                    Caption = "";
                    lstHistory.Items.Clear();
                }

                if (txtUno.Text.Trim() != "0")
                {
                    txtUno.Text = "0     ";
                    IsOperandClicked = false;
                    IsOperatorClicked = false;
                    operationRepeted = false;
                    IsFraction = false;
                }

            }
            else
            {
                // With txtDos active, only that box, the entry flags and the pending operator are
                // reset; a, b and the tape keep their contents.
                txtDos.Text = "0     ";
                IsOperandClicked = false;
                IsOperatorClicked = false;
                operationRepeted = false;
                IsFraction = false;
                Operator = "";
                Caption = "";
            }
        }

        /// <summary> Función para añadir a la lista del control los datos de la operación
        /// </summary>
        /// <param name="texto">Texto a mostrar</param>
        /// <param name="operador">Operador de la operación</param>
        public void addToHistory(string texto, string operador)
        {

            // Trimming first lets callers pass padded display text directly.
            texto = texto.Trim();

            // While txtDos is the display, nothing is recorded in either tape.
            if (activo)
            {
                // The string "blank" marks an empty separator line in both lstHistory and rtBox
                // rather than being recorded as text.
                if (texto == "blank")
                {
                    lstHistory.Items.Add("");
                    addTextRichTextBox("");
                }
                else
                {
                    // "repeatLast" copies the previous list line; its rtBox paragraph gets an
                    // extra "\n".
                    if (texto == "repeatLast")
                    {
                        string temp = lstHistory.Items[lstHistory.Items.Count - 1].ToString();
                        temp = checarLongitud(temp);
                        lstHistory.Items.Add(temp);
                        addTextRichTextBox(temp + "\n");
                    }
                    else
                    {
                        // Values are grouped with formatearMilesHistory, then the operator follows
                        // after five spaces, or four for "%", "¹⁄x" and "xⁿ", so "1234" with "+"
                        // becomes "1,234     +". The same checked line goes to both the list and
                        // rtBox.
                        string temp = formatearMilesHistory(texto);
                        if (temp == "") temp = "0";
                        if (operador == "%" || operador == "¹⁄x" || operador == "xⁿ") temp = temp + "    " + operador; else temp = temp + "     " + operador;
                        temp = checarLongitud(temp);
                        lstHistory.Items.Add(temp);
                        addTextRichTextBox(temp);
                    }
                }

                if (lstHistory.Items.Count > 1)
                {
                    lstHistory.SelectedIndex = lstHistory.Items.Count - 1;
                    lstHistory.SelectedIndex = -1;
                }
            }
        }

        private Paragraph ObtenerParrafo(string Texto)
        {
            // Wraps one tape line as a paragraph with a single Run in 9-point Tahoma; an empty
            // string gives an empty separator paragraph.
            Run run = new Run()
            {
                Text = Texto
            };

            Paragraph para = new Paragraph();
            para.FontFamily = new FontFamily("Tahoma");
            para.FontSize = 9;
            para.Inlines.Add(run);
            return para;

        }

        private void addTextRichTextBox(string Texto)
        {
            // Each tape line is its own paragraph, so rtBox.Blocks.Count counts lines, which
            // clearCalculator and the context menu rely on. Selecting everything and collapsing
            // the selection to its end leaves the caret after the new line.
            rtBox.Blocks.Add(ObtenerParrafo(Texto));
            rtBox.SelectAll(); 
            rtBox.Selection.Select(rtBox.Selection.End, rtBox.Selection.End);
        }
        #region "MetodosDeFormatoPARAHistorial"

        /// <summary> Función para Formatear los pares de tres en la lista (los mayores de 999)
        /// </summary>
        /// <param name="numero">Número a verificar y dar formato</param>
        /// <returns>El número ya con el formato modificado</returns>
        public string formatearMilesHistory(string numero)
        {
            // Groups digits the same way as formatearMiles but adds no padding, and it parses the
            // integer part with the current culture instead of the invariant one. Examples:
            // "1234.50" gives "1,234.50", and "" gives "0".
            string resultado, resultado2;
            string[] arrayAux = numero.Split('.');//Tomamos los digitos de la parte entera

            if (arrayAux[0] != "")
                resultado = double.Parse(arrayAux[0]).ToString("###,###,###,###,###,##0", System.Globalization.CultureInfo.InvariantCulture);
            else
                resultado = "";

            if (arrayAux.Length > 1)
                resultado2 = resultado + "." + arrayAux[1];
            else
                resultado2 = resultado;

            if (resultado2 == "")
                resultado2 = "0";

            return resultado2.Trim();
        }

        /// <summary> Función para controlar que las líneas del historial no sean muy largas
        /// </summary>
        /// <param name="temp">La línea a checar</param>
        /// <returns>La línea lista para mostrar</returns>
        private string checarLongitud(string temp)
        {
            // A line longer than 30 characters is replaced whole by the error text rather than
            // cut: 19 digits group to 25 characters, and adding five spaces and a one-character
            // operator makes 31.
            if (temp.Length > 30)
            {
                return "ERROR DE LONGITUD";
            }
            else
            {
                return temp;
            }
            #endregion
        }
    }
}
#endregion
