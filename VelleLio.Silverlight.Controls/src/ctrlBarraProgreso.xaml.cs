/*
 * Shows progress as a draggable panel with a title, a message, a progress bar and a percent label.
 * The public properties read from and write to named XAML elements, and the private fields only
 * mirror them. The static Mostrar builds an instance and wraps it in a transparent Grid inside a
 * Popup. That Grid swallows left clicks, and the background BusyIndicator is disabled before the
 * popup opens. The caller then updates ValorProgreso or MensajeProgreso and ends with Cerrar,
 * which depends on the Popup that Mostrar stored, because an instance built with the plain
 * constructor has none.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Microsoft.Expression.Interactivity.Layout; // MouseDragElementBehavior
using System.Windows.Browser;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlBarraProgreso : UserControl
    {
        #region Variables

        /// <summary>
        /// Each getter below first refreshes its field from the XAML element, so the element holds
        /// the value that is reported.
        /// </summary>
        string _tituloProgreso;
        string _mensajeProgreso;
        double _valorProgreso;
        bool _etiquetaProgresoVisible;
        System.Windows.Controls.Primitives.Popup _popup;
        /// <summary>
        /// The category attribute is attached to the private _icono field, not to the public Icono
        /// property.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        private Image _icono = null;

        #endregion
        
        #region Constructors

        public ctrlBarraProgreso()
        {
            InitializeComponent();

            // These defaults go only into the fields, and the text elements are not touched. The
            // elements keep their markup text until a property setter runs, and the getters report
            // that markup text.
            _tituloProgreso = "Titulo del Progreso";
            _mensajeProgreso = "";
            _valorProgreso = 0;
            _etiquetaProgresoVisible = true;
            this.Height = 90;

            //----- Inicia Agregación de la funcionalidad Drag And Drop
            MouseDragElementBehavior mouseDragElementBehaviorDuDTestCase =
            new MouseDragElementBehavior();
            // The control is kept inside its parent while dragged. When shown through Mostrar,
            // that parent is the overlay Grid.
            mouseDragElementBehaviorDuDTestCase.ConstrainToParentBounds = true;
            mouseDragElementBehaviorDuDTestCase.Attach(this);
            //----- Termina Agregación de la funcionalidad Drag And Drop

        }

        #endregion

        #region Properties

        public Image Icono
        {
            get { return _icono; }
            // Only the Source of the given Image is copied into imagenIcono. Assigning null stores
            // null, but the image already shown stays visible.
            set
            {
                _icono = value;
                if (_icono != null)
                {
                    imagenIcono.Source = _icono.Source;
                }
            }
        }

        public string TituloProgreso
        {
            get 
            {
                _tituloProgreso = this.txtTitlo.Text;
                return _tituloProgreso; 
            }
            set 
            { 
                _tituloProgreso = value;
                this.txtTitlo.Text = _tituloProgreso;
            }
        }

        public string MensajeProgreso
        {
            get 
            {
                _mensajeProgreso = this.lblMensaje.Text;
                return _mensajeProgreso; 
            }
            set 
            { 
                _mensajeProgreso = value;
                this.lblMensaje.Text = _mensajeProgreso;
            }
        }

        /// <summary>
        /// Setting this moves the bar and rewrites the label with the number as given, not scaled
        /// to the bar's Maximum. For example, 42.5 shows "42.5 %".
        /// </summary>
        public double ValorProgreso
        {
            get 
            {
                _valorProgreso = this.pgBar.Value;
                return _valorProgreso; 
            }
            set 
            { 
                _valorProgreso = value;
                this.pgBar.Value = _valorProgreso;
                EstablecerProgresoEtiqueta(_valorProgreso);
            }
        }

        /// <summary>
        /// Write-only. The assigned amount is added through the ValorProgreso getter and setter, so
        /// with the bar at 30, assigning 5 gives 35 and the label "35 %".
        /// </summary>
        public double IncrementaValorProgreso
        {
            set
            {
                this.ValorProgreso += value;
            }
        }

        public bool EtiquetaProgresoVisible
        {
            get 
            {
                // Only Visibility.Visible counts as true. Assigning false collapses the label, so
                // it takes no layout space.
                _etiquetaProgresoVisible = (this.txtProgreso.Visibility == Visibility.Visible) ? true : false;
                return _etiquetaProgresoVisible; 
            }
            set 
            {
                _etiquetaProgresoVisible = value;
                this.txtProgreso.Visibility = (_etiquetaProgresoVisible) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Set by Mostrar. Cerrar closes whatever Popup is stored here.
        /// </summary>
        public System.Windows.Controls.Primitives.Popup Popup
        {
            get { return _popup; }
            set { _popup = value; }
        }

        #endregion

        #region Static

        /// <summary>
        /// Builds the panel, covers the screen or the given Grid with a click-absorbing overlay,
        /// opens it in a Popup and returns the instance so the caller can update it and later call
        /// Cerrar.
        /// </summary>
        public static ctrlBarraProgreso Mostrar(string Titulo, Grid LayoutRoot_Fuente = null)
        {
            ctrlBarraProgreso automatico = new ctrlBarraProgreso();
            automatico.TituloProgreso = Titulo;

            System.Windows.Controls.Primitives.Popup popup = new System.Windows.Controls.Primitives.Popup();

            // The available screen size is read through JavaScript and reduced by 20 in width and
            // 60 in height.
            Double Ancho = (double)HtmlPage.Window.Eval("screen.availWidth") - 20;
            Double Alto = (double)HtmlPage.Window.Eval("screen.availHeight") - 60;

            //Esto esta por problemas que surguieron al calcular el tamaño de la pantal, se piden estas direccciones 
            //de memoria en IE8, en Firefox hay que utilizar otra forma.
            if (Ancho < 0 || Alto < 0)
            {
                // This runs only when a size came out negative. It simply reads both values three
                // more times and keeps the last read, even if that read is still negative.
                for (int i = 0; i < 3; i++)
                {
                    Ancho = (double)HtmlPage.Window.Eval("screen.availWidth") - 20;
                    Alto = (double)HtmlPage.Window.Eval("screen.availHeight") - 60;
                }
            }

            // A Grid passed by the caller overrides the screen values with its own rendered size.
            if (LayoutRoot_Fuente != null)
            {
                Ancho = LayoutRoot_Fuente.RenderSize.Width;
                Alto = LayoutRoot_Fuente.RenderSize.Height;
            }

            Grid overlay = new Grid();
            // A negative size is never assigned, so in that case the overlay keeps its automatic
            // size.
            if (Ancho >= 0)
                overlay.Width = Ancho;
            if (Alto >= 0)
                overlay.Height = Alto;
            overlay.Children.Add(automatico);
            // A Transparent brush, unlike a null background, makes the whole Grid hit-testable.
            // Clicks on its empty parts are therefore caught here.
            overlay.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            
            // Both left-button events are marked handled, so clicks on the overlay do not bubble
            // on to the elements that contain it.
            overlay.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs a)
            {
                a.Handled = true;
            };
            overlay.MouseLeftButtonUp += delegate(object s, MouseButtonEventArgs a)
            {
                a.Handled = true;
            };
            popup.Child = overlay;

            popup.VerticalOffset = 0;
            popup.HorizontalOffset = 0;

            // The background BusyIndicator is disabled before the popup opens. Cerrar re-enables
            // it.
            HabilitarFondo(false);

            popup.IsOpen = true;

            automatico.Popup = popup;

            if (LayoutRoot_Fuente != null)
            {
                // The overlay follows later size changes of the source Grid, so it keeps covering
                // that Grid.
                LayoutRoot_Fuente.SizeChanged += delegate(object s, SizeChangedEventArgs a)
                {
                    overlay.Width = LayoutRoot_Fuente.RenderSize.Width;
                    overlay.Height = LayoutRoot_Fuente.RenderSize.Height;
                };

                // The popup is placed in the source Grid's children. Without a Grid, the popup is
                // only opened and is not added to any panel.
                LayoutRoot_Fuente.Children.Add(popup);
            }

            return automatico;
        }

        /// <summary>
        /// This expects a root visual of type UserControlContainer whose Grid content has a first
        /// child of type Principal wrapping a BusyIndicator. Any exception is swallowed, so when
        /// the shape differs nothing is enabled or disabled and the progress panel still shows.
        /// </summary>
        private static void HabilitarFondo(bool habilitar)
        {
            try
            {
                Grid contenido = (Grid)((UserControlContainer)Application.Current.RootVisual).Content;
                if (contenido.Children[0].GetType().Name == "Principal")
                {
                    ((BusyIndicator)((UserControl)contenido.Children[0]).Content).IsEnabled = habilitar;
                }
            }
            catch
            { 
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Clears the message and resets the bar to 0, which sets the label to "0 %". The title is
        /// kept.
        /// </summary>
        public void Inicializar()
        {
            this.lblMensaje.Text = "";
            ValorProgreso = 0;
        }

        private void EstablecerProgresoEtiqueta(double progreso)
        {
            // The value is formatted as given, with no rounding, so 33.333 shows "33.333 %".
            this.txtProgreso.Text = String.Format("{0} %", progreso);
        }

        /// <summary>
        /// Re-enables the background before closing. It needs the Popup that Mostrar assigned.
        /// </summary>
        public void Cerrar()
        {
            HabilitarFondo(true);
            _popup.IsOpen = false;
        }

        #endregion
    }
}
