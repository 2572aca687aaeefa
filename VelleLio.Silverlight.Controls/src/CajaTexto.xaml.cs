using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Servicios;

namespace VelleLio.Silverlight.Controls
{
    /// <summary>
    /// Caja de texto con etiqueta: filtra las teclas según TipoDato, limita la longitud, navega con
    /// Enter/Tab/Escape entre controles, se enlaza a PropiedadMapeo y muestra la ayuda al recibir el foco.
    /// </summary>
    public partial class CajaTexto : ControlBase
    {
        #region Eventos

        /// <summary>Se lanzan con el texto de la caja como sender.</summary>
        public event EventHandler<KeyEventArgs> CajaTexto_KeyDown;
        public event EventHandler<KeyEventArgs> CajaTexto_KeyUp;
        /// <summary>Suscribirse convierte la etiqueta en hipervínculo.</summary>
        public event EventHandler Hipervinculo_onClick
        {
            add { _hipervinculo += value; txtEtiqueta.EsHipervinculo = true; }
            remove { _hipervinculo -= value; }
        }
        private EventHandler _hipervinculo;

        #endregion

        #region Campos

        private bool _cargado;
        private int _longitud = 100;
        private string _separador = ":";
        private enumTipoDato _tipoDato = enumTipoDato.Alfanumerico;
        private bool _mostrarCero = true;
        private bool _aceptaNegativos = true;
        private bool _aceptaValorCero = true;
        private string _formatoCaptura;
        private string _mensajeFoco = "";
        private ctrlMensajeFoco _controlMensajeFoco;
        private Textbox_Insert _servicioInsert;

        #endregion

        public CajaTexto()
        {
            InitializeComponent();
            _servicioInsert = new Textbox_Insert(txtValor);
            this.Loaded += (s, a) => Funcion_Loaded();
        }

        /// <summary>
        /// Enlaza Text con PropiedadMapeo una sola vez: dentro de una celda al DataContext del renglón,
        /// si no al del elemento LayoutRoot_Fuente.
        /// </summary>
        public void Funcion_Loaded()
        {
            if (!_cargado && !DesignerProperties.GetIsInDesignMode(this) && !string.IsNullOrEmpty(PropiedadMapeo))
            {
                Binding b;
                if (Parent != null && Parent.GetType() == typeof(DataGridCell))
                {
                    b = new Binding("Parent.DataContext." + PropiedadMapeo);
                    WidthEtiqueta = 0;
                }
                else
                {
                    b = new Binding("DataContext." + PropiedadMapeo) { ElementName = "LayoutRoot_Fuente" };
                }
                b.Mode = BindingMode.TwoWay;
                this.SetBinding(CajaTexto._texto, b);
            }
            _cargado = true;
        }

        #region Propiedades

        [CategoryAttribute("Propiedades VELLELIO")]
        public string Text
        {
            get { return txtValor.Text; }
            set
            {
                string valor = value ?? "";
                if (_longitud > 0 && valor.Length > _longitud)
                {
                    valor = valor.Substring(0, _longitud);
                }
                if (!_mostrarCero && EsNumerico && valor == "0")
                {
                    valor = "";
                }
                txtValor.Text = valor;
                SetValue(CajaTexto._texto, valor);
            }
        }

        public static readonly DependencyProperty _texto = DependencyProperty.Register("Text", typeof(string), typeof(CajaTexto), new PropertyMetadata("", Texto_PropertyChangedCallback));

        private static void Texto_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CajaTexto caja = (CajaTexto)d;
            string nuevo = e.NewValue == null ? "" : e.NewValue.ToString();
            if (caja.txtValor.Text != nuevo)
            {
                caja.Text = caja.Formatear(nuevo);
            }
        }

        /// <summary>Cantidad máxima de caracteres; 0 no limita.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public int Longitud
        {
            get { return _longitud; }
            set { _longitud = value; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public enumTipoDato TipoDato
        {
            get { return _tipoDato; }
            set
            {
                _tipoDato = value;
                if (EsNumerico)
                {
                    TextAligment = TextAlignment.Right;
                }
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public string Etiqueta
        {
            get { return _separador != "" ? txtEtiqueta.Text.Replace(_separador, "") : txtEtiqueta.Text; }
            set { txtEtiqueta.Text = string.IsNullOrEmpty(value) ? "" : value + _separador; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public string Separador
        {
            get { return _separador; }
            set
            {
                string etiqueta = Etiqueta;
                _separador = value ?? "";
                Etiqueta = etiqueta;
            }
        }

        /// <summary>Ancho de la etiqueta; en 0 también desaparece el margen izquierdo.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public double WidthEtiqueta
        {
            get { return LayoutRoot.ColumnDefinitions[1].Width.IsAuto ? txtEtiqueta.ActualWidth : LayoutRoot.ColumnDefinitions[1].Width.Value; }
            set
            {
                LayoutRoot.ColumnDefinitions[1].Width = new GridLength(value);
                LayoutRoot.ColumnDefinitions[0].Width = new GridLength(value == 0 ? 0 : 5);
                LayoutRoot.ColumnDefinitions[2].Width = new GridLength(value == 0 ? 0 : 5);
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public TextAlignment TextAligment
        {
            get { return txtValor.TextAlignment; }
            set { txtValor.TextAlignment = value; }
        }

        /// <summary>En false un valor numérico 0 se muestra vacío.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool MostrarCero
        {
            get { return _mostrarCero; }
            set { _mostrarCero = value; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public bool AceptaNegativos
        {
            get { return _aceptaNegativos; }
            set { _aceptaNegativos = value; }
        }

        /// <summary>En false no se deja avanzar con un valor numérico igual a 0.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool AceptaValorCero
        {
            get { return _aceptaValorCero; }
            set { _aceptaValorCero = value; }
        }

        /// <summary>Formato numérico (como "#,##0.00") que se aplica al salir de la caja.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string FormatoCaptura
        {
            get { return _formatoCaptura; }
            set { _formatoCaptura = value; }
        }

        /// <summary>Mensaje que se muestra sobre la caja mientras tiene el foco.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string MensajeFoco
        {
            get { return _mensajeFoco; }
            set { _mensajeFoco = value ?? ""; }
        }

        /// <summary>Ayuda que se muestra al pulsar la etiqueta como hipervínculo.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string TextoAyudaHypervinculo
        {
            get { return txtEtiqueta.TextoAyudaHypervinculo; }
            set { txtEtiqueta.TextoAyudaHypervinculo = value; }
        }

        /// <summary>Habilita sólo la caja; la etiqueta queda habilitada.</summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool Habilitar
        {
            get { return txtValor.IsEnabled; }
            set
            {
                txtValor.IsEnabled = value;
                txtValor.Background = new SolidColorBrush(value ? Colors.White : Tools.ObtenerColorPorHexa("#D4CFCF"));
            }
        }

        private bool EsNumerico
        {
            get { return _tipoDato == enumTipoDato.Numerico || _tipoDato == enumTipoDato.NumericoSinPunto; }
        }

        #endregion

        #region Métodos Públicos

        public void Foco(int milisegundos = 0)
        {
            Tools.TimerUnaSolaVez(milisegundos.Equals(0) ? 100 : milisegundos, (s, a) => { this.txtValor.Focus(); });
        }

        #endregion

        #region Eventos de la caja

        private void txtValor_GotFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(true);
            if (!string.IsNullOrEmpty(_formatoCaptura) && EsNumerico)
            {
                decimal numero;
                if (decimal.TryParse(txtValor.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out numero))
                {
                    txtValor.Text = numero.ToString(CultureInfo.CurrentCulture);
                }
            }
            ValorAnterior = txtValor.Text;
            MostrarAyuda(TextoAyuda);
            if (_mensajeFoco != "")
            {
                double ancho = LayoutRoot.ColumnDefinitions[0].ActualWidth + LayoutRoot.ColumnDefinitions[1].ActualWidth + LayoutRoot.ColumnDefinitions[2].ActualWidth;
                _controlMensajeFoco = ctrlMensajeFoco.Mostrar(_mensajeFoco, LayoutRoot, new Thickness(ancho, -20, 0, 0));
            }
            txtValor.SelectAll();
        }

        private void txtValor_LostFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(false);
            if (_controlMensajeFoco != null)
            {
                _controlMensajeFoco.Cerrar();
                _controlMensajeFoco = null;
            }
            if (_tipoDato == enumTipoDato.AlfanumericoRFC || _tipoDato == enumTipoDato.AlfanumericoCURP)
            {
                txtValor.Text = txtValor.Text.ToUpper();
            }
            this.Text = Formatear(txtValor.Text);
            if (!Equals(ValorAnterior ?? "", this.Text) && this.ModificaRegistro)
            {
                BarraBotones barra = PaginaBase != null ? PaginaBase.ObtenerBarraBotones() : PopupBase != null ? PopupBase.ObtenerBarraBotones() : null;
                if (barra != null && barra.btnGuardar != null)
                {
                    barra.ModificarBarra(true);
                }
            }
        }

        private void txtValor_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetValue(CajaTexto._texto, txtValor.Text);
        }

        private void txtValor_KeyDown(object sender, KeyEventArgs e)
        {
            bool adelante = Tools.teclaNavegacionSiguiente(e);
            bool atras = Tools.teclaNavegacionAnterior(e);
            if (!adelante && !atras && !TeclaPermitida(e))
            {
                PonerFondoRojo(e);
            }
            if (CajaTexto_KeyDown != null)
            {
                CajaTexto_KeyDown(txtValor.Text, e);
            }
            if (!adelante && !atras)
            {
                return;
            }
            this.Text = txtValor.Text;
            if (atras)
            {
                if (!this.CancelarNavegacion)
                {
                    this.EnviarAnterior(ControlAnterior);
                }
            }
            else
            {
                if (txtValor.Text == "" && EsObligatorio)
                {
                    this.CancelarNavegacion = true;
                    CajaAlerta.Mostrar(TextoObligatorio, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) => Foco());
                }
                else if (!_aceptaValorCero && EsNumerico && EsCero(txtValor.Text))
                {
                    this.CancelarNavegacion = true;
                    PonerFondoRojo(e);
                }
                else if (_tipoDato == enumTipoDato.AlfanumericoRFC && txtValor.Text != "" && !new ValidarRFC().Validar(txtValor.Text))
                {
                    this.CancelarNavegacion = true;
                    PonerFondoRojo(e);
                }
                if (!this.CancelarNavegacion)
                {
                    this.EnviarSiguiente(ControlSiguiente);
                }
            }
            this.CancelarNavegacion = false;
        }

        private void txtValor_KeyUp(object sender, KeyEventArgs e)
        {
            if (CajaTexto_KeyUp != null)
            {
                CajaTexto_KeyUp(txtValor.Text, e);
            }
        }

        private void txtEtiqueta_Hipervinculo_onClick(object sender, EventArgs e)
        {
            if (_hipervinculo != null)
            {
                _hipervinculo(this, e);
            }
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Decide si la tecla entra: las de edición y movimiento siempre; las que escriben sólo según
        /// TipoDato y mientras la caja no esté llena (o haya texto seleccionado, que se reemplaza).
        /// </summary>
        private bool TeclaPermitida(KeyEventArgs e)
        {
            Key k = e.Key;
            if (k == Key.Back || k == Key.Delete || k == Key.Tab || k == Key.Enter || k == Key.Escape || k == Key.Insert
                || (k >= Key.PageUp && k <= Key.Down) || k == Key.Shift || k == Key.Ctrl || k == Key.Alt || k == Key.CapsLock
                || (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                return true;
            }
            if (_longitud > 0 && txtValor.Text.Length >= _longitud && txtValor.SelectionLength == 0)
            {
                return false;
            }
            bool mayusculas = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            bool digito = (k >= Key.D0 && k <= Key.D9 && !mayusculas) || (k >= Key.NumPad0 && k <= Key.NumPad9);
            bool letra = k >= Key.A && k <= Key.Z;
            bool punto = k == Key.Decimal || e.PlatformKeyCode == 190;
            bool guion = k == Key.Subtract || e.PlatformKeyCode == 189;
            bool coma = e.PlatformKeyCode == 188;
            bool diagonal = k == Key.Divide || (k == Key.D7 && mayusculas);
            bool dosPuntos = e.PlatformKeyCode == 190 && mayusculas;
            switch (_tipoDato)
            {
                case enumTipoDato.Alfabetico:
                    return letra || k == Key.Space;
                case enumTipoDato.AlfanumericoCURP:
                case enumTipoDato.AlfanumericoRFC:
                    return letra || digito;
                case enumTipoDato.AlfanumericoGuion:
                    return letra || digito || guion;
                case enumTipoDato.Numerico:
                    return digito || (punto && !txtValor.Text.Contains(".")) || (guion && _aceptaNegativos && txtValor.SelectionStart == 0);
                case enumTipoDato.NumericoSinPunto:
                    return digito || (guion && _aceptaNegativos && txtValor.SelectionStart == 0);
                case enumTipoDato.NumericoComa:
                    return digito || coma;
                case enumTipoDato.NumericoGuion:
                    return digito || guion;
                case enumTipoDato.NumericoFiltro:
                    return digito || coma || guion;
                case enumTipoDato.Fecha:
                    return digito || diagonal;
                case enumTipoDato.Hora:
                    return digito || dosPuntos;
                default:
                    return true;
            }
        }

        /// <summary>Aplica FormatoCaptura a un valor numérico; cualquier otro texto queda igual.</summary>
        private string Formatear(string valor)
        {
            decimal numero;
            if (!string.IsNullOrEmpty(_formatoCaptura) && EsNumerico && decimal.TryParse(valor, NumberStyles.Number, CultureInfo.CurrentCulture, out numero))
            {
                return numero.ToString(_formatoCaptura, CultureInfo.CurrentCulture);
            }
            return valor;
        }

        private static bool EsCero(string valor)
        {
            decimal numero;
            return valor == "" || (decimal.TryParse(valor, NumberStyles.Number, CultureInfo.CurrentCulture, out numero) && numero == 0);
        }

        private void MostrarAyuda(string ayuda)
        {
            if (Principal != null)
            {
                ((ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR")).Text = ayuda;
                return;
            }
            DockPanel dp = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
            if (dp != null && dp.FindName("txtAyudaPopup") != null)
            {
                ((ctrlBloqueTexto)dp.FindName("txtAyudaPopup")).Text = ayuda;
            }
        }

        private void AplicarColorFondo(bool foco)
        {
            txtValor.Background = new SolidColorBrush(foco ? Color.FromArgb(0xFB, 0xFB, 0xFB, 0xBF) : Colors.White);
        }

        /// <summary>Rechaza la tecla con un destello rojo de 100 ms.</summary>
        private void PonerFondoRojo(KeyEventArgs e)
        {
            e.Handled = true;
            txtValor.Background = new SolidColorBrush(Colors.Red);
            Tools.TimerUnaSolaVez(100, (s, a) => AplicarColorFondo(true));
        }

        #endregion
    }
}
