/*
 * Implements a checkbox with a side label whose checked state lives in a dependency property kept
 * in step with the inner chkCheck box. When loaded outside the designer with a mapped property
 * name, the control binds that property two way, through a Parent.DataContext path when it sits in
 * a DataGridCell, where the label columns collapse. On focus it shows help text, highlights the
 * box and records the current value, so a later differing IsChecked change can mark the button bar
 * modified. Arrow and Enter keys move focus to neighbouring controls, and label side, width and
 * separator are rearranged across the layout grid columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Servicios;

namespace VelleLio.Silverlight.Controls
{
#pragma warning disable 1591
    /// <summary>
    /// Es la caja que tiene un Check con una etiqueta a un costado.
    ///
    /// Esta vinculada con un campo de la clase de la siguiente manera: IsChecked="{Binding XXXX, Mode=TwoWay }"
    /// </summary>
    public partial class CajaCheck : ControlBase
    {
        /// <summary>
        /// Backing property for IsChecked, default false; its callback pushes bound changes into
        /// the inner checkbox and raises CambioSeleccion.
        /// </summary>
        public static readonly DependencyProperty _isChecked = DependencyProperty.Register("IsChecked", typeof(bool), typeof(CajaCheck),
            new PropertyMetadata(false, new PropertyChangedCallback(IsChecked_PropertyChangedCallback)));

        /// <summary>
        /// Guards Funcion_Loaded so bindings are set up once; it becomes true even when no binding
        /// was made.
        /// </summary>
        private bool _cargado;
        private bool _fueClick;
        /// <summary>
        /// Which side the label sits on; decides whether columns 1 or 4 hold the label width and
        /// where the separator goes.
        /// </summary>
        private enumEtiquetaCheck _posicion;
        /// <summary>
        /// Text added to the label on the side facing the check; the default ":" turns "Activo"
        /// into "Activo:".
        /// </summary>
        private string _separador;
        #region constructor
        
        public CajaCheck()
        {
            InitializeComponent();

            // Label width 100, left label, ":" separator and height 18 are the defaults;
            // HeightEtiqueta also sets the control's own Height.
            WidthEtiqueta = 100;
            _posicion = enumEtiquetaCheck.Izquierdo;
            _separador = ":";

            chkCheck.IsChecked = false;
            HeightEtiqueta = 18;

            this.Loaded += CajaCheck_Loaded;

            chkCheck.Click += chkCheck_Click;
            chkCheck.GotFocus += chkCheck_GotFocus;

            chkCheck.KeyDown += CheckBox_KeyDown;
            chkCheck.LostFocus += CheckBox_LostFocus;
        }

        #endregion constructor

        #region mapeo de datos

        private void CajaCheck_Loaded(object sender, RoutedEventArgs e)
        {
            Funcion_Loaded();
        }

        /// <summary>
        /// Public so it can be called before Loaded fires; the _cargado flag makes a second call do
        /// nothing.
        /// </summary>
        public void Funcion_Loaded()
        {
            if (!_cargado)
            {
                // The designer has no data source, so binding is skipped there.
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
                {
                    if (PropiedadMapeo != "")
                    {
                        // In a grid cell every column the code manages except 3 is collapsed,
                        // leaving only the check visible.
                        if (this.Parent.GetType() == typeof(DataGridCell))
                        {
                            this.SetBinding(_isChecked, new System.Windows.Data.Binding("Parent.DataContext." + PropiedadMapeo) { Mode = System.Windows.Data.BindingMode.TwoWay });
                            LayoutRoot.ColumnDefinitions[0].Width = new GridLength(0); // primera celda del reparto
                            LayoutRoot.ColumnDefinitions[1].Width = new GridLength(0); // segunda celda del reparto
                            LayoutRoot.ColumnDefinitions[2].Width = new GridLength(0); // tercer celda del reparto
                            LayoutRoot.ColumnDefinitions[4].Width = new GridLength(0); // segunda celda del reparto
                            LayoutRoot.ColumnDefinitions[5].Width = new GridLength(0); // tercer celda del reparto
                        }
                        else
                        {
                            // Outside a grid the binding source is the DataContext of the element
                            // named LayoutRoot_Fuente, found by name scope.
                            this.SetBinding(_isChecked, new System.Windows.Data.Binding("DataContext." + PropiedadMapeo) {ElementName="LayoutRoot_Fuente", Mode = System.Windows.Data.BindingMode.TwoWay });
                        }
                    }
                }
            }
            _cargado = true;
        }

        #endregion mapeo de datos

        #region Propiedades

        ///<summary>
        ///Es el texto de la etiqueta que esta situada al costado del check
        ///</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string Etiqueta
        {
            get { 
                string texto=txtEtiqueta.Text;
                // String.Replace throws on an empty search string, hence the guard; every
                // occurrence of the separator is removed, so "Activo:" reads back as "Activo".
                if (_separador != "")
                {
                    texto = texto.Replace(_separador, "");
                }
                return texto;
            }
            set
            {
                // A right label gets the separator in front, as ":Activo", so it sits next to the
                // check.
                if (_posicion == enumEtiquetaCheck.Derecho)
                {
                    txtEtiqueta.Text = _separador + value;
                }
                else
                {
                    txtEtiqueta.Text = value + _separador;
                }
                
            }
        }
        ///<summary>
        ///Es el ancho de la etiqueta que esta situada al costado del check
        ///</summary>    
        [CategoryAttribute("Propiedades VELLELIO")]
        public double WidthEtiqueta
        {
            get {
                double valorEtiqueta = LayoutRoot.ColumnDefinitions[1].Width.Value;
                if (_posicion == enumEtiquetaCheck.Derecho)
                {
                    valorEtiqueta = LayoutRoot.ColumnDefinitions[4].Width.Value;
                }
                else {
                    valorEtiqueta = LayoutRoot.ColumnDefinitions[1].Width.Value; //la posicion 0 de las columnas es es del reparto (5px)
                }

                // A width that is not a number is reported as 0.
                if (double.IsNaN(valorEtiqueta))
                {
                    valorEtiqueta = 0;
                }
                return valorEtiqueta;
            }
            set
            {
                if (_posicion == enumEtiquetaCheck.Derecho)
                {
                    LayoutRoot.ColumnDefinitions[4].Width = new GridLength(value);
                }
                else
                {
                    LayoutRoot.ColumnDefinitions[1].Width = new GridLength(value);//la posicion 0 de las columnas es es del reparto (5px)
                }
                
                // Column 0 is the 5 px gap beside the label; a zero label width collapses the gap
                // too, otherwise it is restored to 5.
                if (value == 0)
                {
                    LayoutRoot.ColumnDefinitions[0].Width = new GridLength(value);
                }
                else
                {
                    LayoutRoot.ColumnDefinitions[0].Width = new GridLength(5);
                }
            }
        }
        ///<summary>
        ///Es el alto de la etiqueta que esta situada al costado del check
        ///</summary> 
        [CategoryAttribute("Propiedades VELLELIO")]
        public double HeightEtiqueta
        {
            get { 
                double valorEtiqueta = LayoutRoot.Height;
                
                // An unset Height reads as NaN and is reported as 0.
                if (double.IsNaN(valorEtiqueta))
                {
                    valorEtiqueta = 0;
                }

                return valorEtiqueta;
            }
            set 
            { 
                LayoutRoot.Height = value;
                base.Height = value;
            }
        }

        ///<summary>
        ///Indica si el check esta tildado
        ///</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool IsChecked
        {
            get
            {
                // The inner checkbox is copied into the property first, so a user click not yet
                // pushed through is returned.
                this.SetValue(_isChecked, chkCheck.IsChecked.Value);
                return (bool)GetValue(_isChecked);
            }
            set
            {
                this.SetValue(_isChecked,value);
                chkCheck.IsChecked = (bool)GetValue(_isChecked);
                
                // ValorAnterior is captured on focus; with it null no modification is reported.
                // Example: focus records false, the setter gets true, and with ModificaRegistro
                // set the button bar is marked modified.
                if (ValorAnterior != null)
                {
                    if ((bool)ValorAnterior != IsChecked && ModificaRegistro)
                    {
                        ModificaBarraBotones();
                    }
                    // Resetting the baseline means the next change is compared against this value,
                    // not the one seen on focus.
                    ValorAnterior = IsChecked;
                    _fueClick = false;
                }
                else { _fueClick = false; }
                

            }
        }
        
        private static void IsChecked_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CajaCheck cajacheck = (CajaCheck)d;

            // Only a mapped control reacts; a null new value is treated as unchecked, and going
            // through the IsChecked setter keeps chkCheck and the modified tracking in step.
            if (e.NewValue != e.OldValue)
            {
                if (cajacheck.PropiedadMapeo != "")
                {
                    if (e.NewValue != null) { cajacheck.IsChecked = (bool)e.NewValue; }
                    else { cajacheck.IsChecked = false; }
                    
                    if (cajacheck.CambioSeleccion != null)
                    { // RaiseEvent
                        cajacheck.CambioSeleccion(cajacheck, new EventArgs());
                    }
                }
            }
            
        }

        ///<summary>
        ///Indica la alineacion izquierda o derecha que tiene la etiqueta
        ///</summary>
        
        [CategoryAttribute("Propiedades VELLELIO")]
        public enumEtiquetaCheck Posicion
        {
            
            get {
                return _posicion;
            }
            set {
                _posicion = value;
                ToggleLabel();
            }
        }
        
        ///<summary>
        ///Indica si agrega dos puntos en la etiqueta al inicio o al final
        ///</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string Separador
        {
            get {
                return _separador;
            }
            set {
                string texto=txtEtiqueta.Text;
                if (_separador != "")
                {
                    texto = texto.Replace(_separador, "");
                }
                _separador = value;
                this.Etiqueta = texto;
            }
        }

        #endregion Propiedades

        #region EventHandler
        public event EventHandler Click;

        /// <summary>
        /// Evento que se desata cuando se utiliza el enter o arrow derecho o arrow abajo para moverse hacia el siguiente control
        /// </summary>
        public event EventHandler SelectedChange;

        /// <summary>
        /// Evento que se desata cuando hubo un cambio de seleccion del check
        /// </summary>
        public event EventHandler CambioSeleccion;

        #endregion EventHandler

        #region Comportamiento

        #region ckeck

        /// <summary>
        /// Help text goes to the main page's help block, or failing that to the help block of the
        /// enclosing "dpPopup" panel.
        /// </summary>
        void chkCheck_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Principal != null)
            {
                ((ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR")).Text = TextoAyuda;
            }
            else
            {
                DockPanel dp = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
                if (dp != null)
                {
                    if (dp.FindName("txtAyudaPopup") != null)
                        ((ctrlBloqueTexto)dp.FindName("txtAyudaPopup")).Text = TextoAyuda;
                }
            }
            // Records the value on entry so the IsChecked setter can tell whether a later change
            // really differs.
            ValorAnterior = IsChecked;
            AplicarColorFondo(true);
        }

        private void CheckBox_LostFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(false);
        }

        #region CheckBox_KeyDown

        /// <summary>
        /// Left, Up and Shift+Right move back; Enter, Down and unmodified Right move forward.
        /// CancelarNavegacion is cleared after each key, so it stops only one move.
        /// </summary>
        private void CheckBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (teclaNavegacionAnterior(e))
            {
                if (!CancelarNavegacion)
                {
                    EnviarAnterior(this.ControlAnterior);
                }
                CancelarNavegacion = false;
            }
            if (teclaNavegacionSiguiente(e))
            {
                //SelectedChange
                if (SelectedChange != null)
                { // RaiseEvent
                    SelectedChange(this, new EventArgs());
                }
                if (!CancelarNavegacion)
                {
                    EnviarSiguiente(this.ControlSiguiente);
                }
                CancelarNavegacion = false;
            }
        }

        #endregion    

        #region chkCheck_Click

        void chkCheck_Click(object sender, RoutedEventArgs e)
        {
            _fueClick = true;
            if (Click != null)
            {// RaiseEvent
                Click(this, new EventArgs());
            }
        }

        #endregion chkCheck_Click

        #endregion check

        #region funciones
        private void AplicarColorFondo(bool focus)
        {
            if (focus)
            {//focus
                // Highlight colour while focused; CheckBox_LostFocus restores the neutral colour.
                chkCheck.Background = new SolidColorBrush(Tools.ObtenerColorPorHexa("#FBFBBF"));
            }
            else
            {
                chkCheck.Background = new SolidColorBrush(Tools.ObtenerColorPorHexa("#EFEFEF"));
            }
        }

        #region ToggleLabel
        /// <summary>
        /// The separator is stripped and reattached on the side facing the check, so "Activo:"
        /// becomes ":Activo" when moved right.
        /// </summary>
        private void ToggleLabel()
        {
            string texto = txtEtiqueta.Text;
            if (_separador != "")
            {
                texto = texto.Replace(_separador, "");
            }
            if (_posicion == enumEtiquetaCheck.Derecho)
            {  
                txtEtiqueta.SetValue(Grid.ColumnProperty, 4);
                // The label keeps its width by moving it from column 1 to column 4.
                LayoutRoot.ColumnDefinitions[4].Width = LayoutRoot.ColumnDefinitions[1].Width;
                LayoutRoot.ColumnDefinitions[1].Width = new GridLength(0);
                txtEtiqueta.Text = _separador + texto;
                txtEtiqueta.TextAlignment = TextAlignment.Right;
            }
            else {
                // Width is copied back only when the label really sits in column 4, so choosing
                // the left side twice keeps column 1's width.
                if ((int)txtEtiqueta.GetValue(Grid.ColumnProperty) == 4)
                {
                    LayoutRoot.ColumnDefinitions[1].Width = LayoutRoot.ColumnDefinitions[4].Width;
                    LayoutRoot.ColumnDefinitions[4].Width = new GridLength(0);
                }
                txtEtiqueta.SetValue(Grid.ColumnProperty, 1);
                txtEtiqueta.Text = texto + _separador;
                txtEtiqueta.TextAlignment = TextAlignment.Left;
            }
        }
        #endregion toggle

        #region txtEtiqueta_MouseLeftButtonUp
        /// <summary>
        /// Clicking the label hands focus to the check, which shows help text and the highlight.
        /// </summary>
        private void txtEtiqueta_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            chkCheck.Focus();
        }

        #endregion txtEefetiqueta


        #region Foco
        public void Foco(int milisegundos = 0)
        {
            // A zero argument means the default 500 ms delay; Foco(200) focuses after 200 ms.
            Tools.TimerUnaSolaVez(milisegundos.Equals(0) ? 500 : milisegundos, (s, a) =>
            {
                chkCheck.Focus();
            });
        }
        #endregion foco
        #region funciones auxiliares

        private bool teclaNavegacionSiguiente(KeyEventArgs e)
        {
            bool sigo = false;
            switch (e.Key)
            {
                case Key.Enter:
                case Key.Down:
                    sigo = true;
                    // Marking the key handled stops it from being processed again after
                    // navigation.
                    e.Handled = true;
                    break;
                case Key.Right:
                    // Right with Shift is handled as backward navigation; with other modifiers it
                    // is left alone.
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        sigo = true;
                        e.Handled = true;
                    }
                    break;
            }

            return sigo;
        }

        private bool teclaNavegacionAnterior(KeyEventArgs e)
        {
            bool sigo = false;
            switch (e.Key)
            {
                case Key.Left:
                case Key.Up:
                    sigo = true;
                    e.Handled = true;
                    break;
                case Key.Right:
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        sigo = true;
                        e.Handled = true;
                    }
                    break;
            }

            return sigo;
        }


        /// <summary>
        /// Finds the button bar on the page, or else by scanning the popup's descendants, where the
        /// last BarraBotones found wins.
        /// </summary>
        private void ModificaBarraBotones()
        {
            BarraBotones _doPadre = null;
            if (this.PaginaBase != null)
            {
                _doPadre = this.PaginaBase.barraBotones1;
            }
            else if (this.PopupBase != null)
            {
                List<object> controlesContainer = new List<object>();
                controlesContainer = Navegacion.BuscarHijos(PopupBase.Content, controlesContainer);
                foreach (var item in controlesContainer)
                {
                    if (item.GetType() == typeof(BarraBotones)) { _doPadre = (BarraBotones)item; }
                }
            }
            if (_doPadre != null)
            {
                // Only a bar with a save button is switched to the modified state.
                if (_doPadre.btnGuardar != null)
                {
                    _doPadre.ModificarBarra(true);
                }
            }
        }
        #endregion funciones auxiliares
        #endregion funciones
        #endregion Comportamiento
    }
#pragma warning restore 1591
}
