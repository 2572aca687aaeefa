using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlTabControl : TabControl
    {
        /// <summary>
        /// Stays false until a caller sets CancelaFoco; this class only stores the flag and never
        /// reads it.
        /// </summary>
        private bool _cancelaFoco; //Variable que indica si el cambio de Foco se debe o no producir.

        public ctrlTabControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ctrlTabControl_Loaded);
            this._cancelaFoco = false;
        }

        /// <summary>
        /// Función llamada cuando se carga el control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ctrlTabControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Propiedad que indica si el control TabControl
        /// cancelará el cambio de Foco o no.
        /// </summary>
        public bool CancelaFoco
        {
            get { return _cancelaFoco; }
            // Any value is accepted and stored as is, with no check or change notification.
            set { _cancelaFoco = value; }
        }
    }
}
