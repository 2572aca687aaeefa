/*
 * Code-behind for a user control whose Etiqueta property reads and writes txtEtiqueta's text
 * directly, so the control keeps no copy of its own; the constructor enables drop and attaches a
 * Loaded handler that does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace VelleLio.Silverlight.Controls
{
    public partial class Fieldset : UserControl
    {
        public Fieldset()
        {
            InitializeComponent();
            this.AllowDrop = true;
            this.Loaded += new RoutedEventHandler(Fieldset_Loaded);
        }

        void Fieldset_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public String Etiqueta 
        {
            get { return this.txtEtiqueta.Text; }
            set { this.txtEtiqueta.Text = value; }
        }
    }
}
