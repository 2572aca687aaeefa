/*
 * A TextBox that raises its own ctrlTexto_OnKeydown event, passing itself and the original key
 * arguments, before the base TextBox handles each key press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelleLio.Silverlight.Controls
{
    //--------------------------------------------------------------
    public partial class ctrlTexto : TextBox
    {
        //----------------------------------------------------------
        public ctrlTexto()
        {
            InitializeComponent();
        }
        public event KeyEventHandler ctrlTexto_OnKeydown;

        //----------------------------------------------------------
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ctrlTexto_OnKeydown != null)
            {
                ctrlTexto_OnKeydown(this, e);
            }
            // The base key handling runs after all subscribers, with the same arguments they
            // received.
            base.OnKeyDown(e);
        }
    }
    //--------------------------------------------------------------
}
