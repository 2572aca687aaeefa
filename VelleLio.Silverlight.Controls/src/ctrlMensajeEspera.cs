/*
 * Shows a wait message with a loading animation. Text defaults to "Un Momento..." and is read back
 * as an empty string when null. Once loaded, the image is pointed at a GIF under the server's base
 * address.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VelleLio.Silverlight.Base;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlMensajeEspera : UserControl
    {
        public ctrlMensajeEspera()
        {
            InitializeComponent();

            // Overrides the registered default of "" so the message appears unless a caller sets
            // Text.
            SetValue(_texto, "Un Momento...");

            this.Loaded += new RoutedEventHandler(ctrlMensajeEspera_Loaded);
        }

        private void ctrlMensajeEspera_Loaded(object sender, RoutedEventArgs e)
        {
            // The GIF address is Tools.ServerUri() followed by the relative content path.
            divImgLoading.SourceHtml = Tools.ServerUri() + "Content/extjs/images/default/grid/loading.gif";
        }
        //
        // Dependency Properties
        //
        // Dependency Property Register - to enable setting of attribute e.g. Text="...."
        //
        public static readonly DependencyProperty _texto =
        DependencyProperty.Register("Text", // Name
            typeof(string),                 // Data Type
            typeof(ctrlMensajeEspera),           // Owner
            new PropertyMetadata("",        // Initial Value
            new PropertyChangedCallback(Texto_PropertyChangedCallback)));

        //Propiedades.

        [Category("Propiedades VELLELIO")]
        public string Text { get { string m = string.Empty; m = (string)GetValue(_texto); if (m == null) { return "";} else{ return m;} } set { SetValue(_texto, value); } }

        // Property Changed
        private static void Texto_PropertyChangedCallback
            (DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

    }
}
