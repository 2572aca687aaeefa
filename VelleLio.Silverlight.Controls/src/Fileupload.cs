/*
 * Provides a read-only-by-default text field with a label and a select button, and lets a caller
 * tie its text to a data property by name. On load, outside the designer, a non-empty
 * PropiedadMapeo binds Text two-way to that property. Clicks on the button and the label are
 * passed on to the control's own events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls
{
    public partial class Fileupload : ControlBase
    {


        public Fileupload()
        {
            InitializeComponent();
            // The field starts disabled; the Habilitar property turns it on or off.
            txtValor.IsEnabled = false;
            this.Loaded += new RoutedEventHandler(Fileupload_Loaded);


        }
        private void Fileupload_Loaded(object sender, RoutedEventArgs e)
        {
            // The binding is set up only at run time, never in design mode.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                if (PropiedadMapeo != "")
                {
                    // For example, PropiedadMapeo "Nombre" gives the path "DataContext.Nombre",
                    // read from the element named LayoutRoot_Fuente; TwoWay writes edits back to
                    // that property.
                    this.SetBinding(_texto, new Binding("DataContext." + PropiedadMapeo)
                    {
                        ElementName = "LayoutRoot_Fuente",
                        Mode = BindingMode.TwoWay
                    });

                }
            }
        }

        public event EventHandler Seleccionar_Click;   //Boton.           
        public event EventHandler Hipervinculo_onClick;   //Etiqueta con HyperLinkButton.           

        // Eventos a Atender.

        [Category("Propiedades VELLELIO")]
        public bool EsHipervinculo
        {
            get { return (this.txtEtiqueta.EsHipervinculo); }
            set { this.txtEtiqueta.EsHipervinculo = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string Text { get { return (string)GetValue(_texto); } set { SetValue(_texto, value); } }

        // Property Changed
        private static void Texto_PropertyChangedCallback
            (DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }


        //Propiedades.

        public bool Habilitar
        {
            get { return txtValor.IsEnabled; }
            set { txtValor.IsEnabled = value; }
        }

        // Control Boton.------------------------
        private void btnSeleccionar_Boton_Click(Object sender, EventArgs e)
        {
            if (Seleccionar_Click != null)
            {
                 // Subscribers get this control as sender and fresh empty EventArgs, not the
                 // button's originals.
                 Seleccionar_Click(this, new EventArgs()); ;
            }
        }
        private void txtEtiqueta_Hipervinculo_onClick(Object sender, EventArgs e)
        {
            // Label clicks are passed on only while EsHipervinculo is true, with the label's own
            // sender and arguments.
            if (Hipervinculo_onClick != null && this.EsHipervinculo)
            {
                Hipervinculo_onClick(sender, e);
            }
        }
        
        /// <summary>
        /// Registered as "Text" to match the wrapper property; the default is an empty string and
        /// the change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty _texto =
        DependencyProperty.Register("Text", // Name
            typeof(string),                 // Data Type
            typeof(Fileupload),           // Owner
            new PropertyMetadata("",        // Initial Value
            new PropertyChangedCallback(Texto_PropertyChangedCallback)));
    }
}
