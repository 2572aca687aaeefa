/*
 * A user control that wraps the inner field txtFechasComentariosDatos, which shows a label, a text
 * and a hyperlink. On Loaded it binds its Text dependency property two-way to
 * RutaMapeo.PropiedadMapeo on the element named ElementName. Setting Text pushes the value into
 * the inner field. Clicking the hyperlink raises AntesAbrirCaptura, then opens a
 * ctrlInformacionGenerica dialog built from EntidadInformacionGenerica, Barra and Ap. That
 * dialog's acceptance is forwarded to this control's Aceptar_Click subscribers.
 */
namespace VelleLio.Silverlight.Controls {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public partial class ctrlInformacionGenericaDatos : UserControl {
        public ctrlInformacionGenericaDatos() {
            InitializeComponent();
            // The binding is built on Loaded rather than here, so that PropiedadMapeo, RutaMapeo
            // and ElementName set in markup are already in place.
            this.Loaded += new RoutedEventHandler(ctrlInformacionGenericaDatos_Loaded);
            txtFechasComentariosDatos.Hipervinculo_onClick += new EventHandler(txtFechasComentariosDatos_Hipervinculo_onClick);
        }

        private void ctrlInformacionGenericaDatos_Loaded(object sender, RoutedEventArgs e) {
            this.FuncionLoaded();
        }

        private void txtFechasComentariosDatos_Hipervinculo_onClick(object sender, EventArgs e) {
            // AntesAbrirCaptura runs before the dialog is built, so a subscriber can still change
            // EntidadInformacionGenerica, Barra or Ap, which are read just after.
            if (AntesAbrirCaptura != null) {
                AntesAbrirCaptura(this, new EventArgs());
            }

            ctrlInformacionGenerica ctrlInfoGenerica = new ctrlInformacionGenerica(EntidadInformacionGenerica, Barra, Ap);
            // This attaches the delegate the event holds at this moment. Handlers added to this
            // control's Aceptar_Click after the dialog opens are not reached, and with no
            // subscribers nothing is attached.
            ctrlInfoGenerica.Aceptar_Click += Aceptar_Click;
            // Each click creates and shows a new dialog.
            ctrlInfoGenerica.Show();
        }

        public event EventHandler Aceptar_Click;
        public event EventHandler AntesAbrirCaptura;

        #region Propiedades de Control

        /// <summary>
        /// WidthEtiqueta has no storage of its own and reads and writes the inner field's label
        /// width.
        /// </summary>
        [Category("Propiedades VELLELIO")]
        public double WidthEtiqueta {
            get {
                return txtFechasComentariosDatos.WidthEtiqueta;
            }
            set {
                txtFechasComentariosDatos.WidthEtiqueta = value;
            }
        }

        /// <summary>
        /// PropiedadMapeo becomes the last segment of the binding path, so it must be set before
        /// Loaded for the binding to find a property.
        /// </summary>
        private string _propiedadMapeo;
        [Category("Propiedades VELLELIO")]
        public string PropiedadMapeo {
            get { return this._propiedadMapeo; }
            set { this._propiedadMapeo = value; }
        }

        private string _etiqueta = "Fechas y Comentarios";
        [Category("Propiedades VELLELIO")]
        public string Etiqueta {
            get { return this._etiqueta; }
            set {
                this._etiqueta = value;
                // An empty string restores the default label on the inner field while _etiqueta
                // keeps the empty value, so the getter returns "" even though the default label is
                // shown. Null is not equal to string.Empty, so null is passed through unchanged.
                if (value == string.Empty) {
                    this.txtFechasComentariosDatos.Etiqueta = "Fechas y Comentarios";
                }
                else {
                    this.txtFechasComentariosDatos.Etiqueta = value;
                }
            }
        }

        /// <summary>
        /// The property is registered under the name "Text" with default "". The callback keeps the
        /// inner field in step when a binding changes the value, because a binding calls SetValue
        /// directly and skips the CLR setter.
        /// </summary>
        public static readonly DependencyProperty _texto =
            DependencyProperty.Register(("Text"),
            typeof(string), typeof(ctrlInformacionGenericaDatos),
            new System.Windows.PropertyMetadata(("")
            , new PropertyChangedCallback(Texto_PropertyChangedCallback)));

        [Category("Propiedades VELLELIO")]
        public string Text {
            get {
                string Texto = string.Empty;
                Texto = (string)GetValue(_texto);
                // A null stored value is reported as an empty string.
                if (Texto == null) {
                    return "";
                }
                else {
                    return Texto;
                }
            }

            set {
                // After the inner field is updated, SetValue fires the callback, which calls this
                // setter again with the same value. That second SetValue changes nothing, so no
                // further callback follows and the loop stops.
                this.txtFechasComentariosDatos.Text = value;
                SetValue(_texto, value);
            }
        }

        /// <summary>
        /// With the defaults, the binding reads DataContext.PropiedadMapeo from the element named
        /// LayoutRoot_Fuente. For example, a PropiedadMapeo of "Comentarios" gives the path
        /// "DataContext.Comentarios".
        /// </summary>
        private string _elementName = "LayoutRoot_Fuente";
        [Category("Propiedades VELLELIO")]
        public string ElementName {
            get { return this._elementName; }
            set { this._elementName = value; }
        }

        private string _rutaMapeo = "DataContext";
        [Category("Propiedades VELLELIO")]
        public string RutaMapeo {
            get { return this._rutaMapeo; }
            set { this._rutaMapeo = value; }
        }

        private string _textoAyudaHypervinculo;
        [Category("Propiedades VELLELIO")]
        public string TextoAyudaHypervinculo {
            get { return _textoAyudaHypervinculo; }
            // The value is stored here and also copied to the inner field, so the getter and the
            // field agree.
            set { _textoAyudaHypervinculo = value; this.txtFechasComentariosDatos.TextoAyudaHypervinculo = value; }
        }

        /// <summary>
        /// When the value becomes null, NewValue is null and null is passed on to Text.
        /// </summary>
        private static void Texto_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // The cast holds because the property is registered with this class as its owner.
            ctrlInformacionGenericaDatos com = (ctrlInformacionGenericaDatos)d;
            // A null NewValue stays null through the as-cast and reaches the Text setter.
            com.Text = e.NewValue as string;
        }

        /// <summary>
        /// EntidadInformacionGenerica, Barra and Ap are only read when the hyperlink is clicked, so
        /// they may be assigned at any time before then.
        /// </summary>
        private object _entidadInformacionGenerica;
        /// <summary>
        /// La capa que muestra la entidad sobre la que se editará los campos personalizados
        /// </summary>
        [Browsable(false)]
        public object EntidadInformacionGenerica {
            get { return _entidadInformacionGenerica; }
            set { _entidadInformacionGenerica = value; }
        }

        private BarraBotones _barra;
        /// <summary>
        /// La barra que se usará en caso de que se requiera crear campos personalizados en ese momento
        /// </summary>
        [Browsable(false)]
        public BarraBotones Barra {
            get { return _barra; }
            set { _barra = value; }
        }

        private AdministradorPersistencia _ap;
        /// <summary>
        /// El administrador de persistencia a utilizar
        /// </summary>
        [Browsable(false)]
        public AdministradorPersistencia Ap {
            get { return _ap; }
            set { _ap = value; }
        }

        #endregion

        #region Funciones

        /// <summary>
        /// Calling this again replaces the earlier binding on Text. TwoWay mode makes edits to Text
        /// flow back to the source property.
        /// </summary>
        public void FuncionLoaded() {
            //Establecemos el texto que se mostrará pero enlazado con la propiedad que nos pasen a este contenedor            
            this.SetBinding(ctrlInformacionGenericaDatos._texto, new System.Windows.Data.Binding(RutaMapeo + "." + PropiedadMapeo) {
                ElementName = ElementName,
                Mode = System.Windows.Data.BindingMode.TwoWay
            });
        }


        #endregion

    }
}
