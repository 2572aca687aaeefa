/*
 * Code-behind for a notification control that shows text in txtValor and runs a storyboard taken
 * from its resources. The chosen alignment sits in a field and is copied to txtValor only on
 * Loaded, so a change made after loading shows only at the next Loaded. IniciarAnimacion and
 * FinalizarAnimacion start and stop that storyboard.
 */
using System.Windows;
using System.Windows.Controls;

namespace VelleLio.Silverlight.Controls
{
    public partial class NotificacionNuevo : UserControl
    {
        private TextAlignment _textAligment = TextAlignment.Left;
        // The storyboard is a keyed resource: WPF makes no field for a resource's x:Name.
        internal System.Windows.Media.Animation.Storyboard NotificacionStoryBoard { get { return (System.Windows.Media.Animation.Storyboard)Resources["NotificacionStoryBoard"]; } }
        /// <summary>
        /// Text writes straight through to txtValor, so unlike TextAligment it takes effect at
        /// once.
        /// </summary>
        public string Text
        {
            get { return txtValor.Text; }
            set { txtValor.Text = value; }
        }
        public TextAlignment TextAligment
        {
            get { return _textAligment; }
            set { _textAligment = value; }
        }

        public NotificacionNuevo()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(NotificacionNuevo_Loaded);
        }

        void NotificacionNuevo_Loaded(object sender, RoutedEventArgs e)
        {
            txtValor.TextAlignment = this.TextAligment;
        }

        public void IniciarAnimacion()
        {
            NotificacionStoryBoard.Begin();
        }

        public void FinalizarAnimacion()
        {
            // Stop ends the animation and removes its effect, so the animated properties return to
            // their unanimated values.
            NotificacionStoryBoard.Stop();
        }
    }
}
