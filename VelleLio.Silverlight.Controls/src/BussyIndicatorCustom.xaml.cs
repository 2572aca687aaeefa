/*
 * Code-behind for a busy-indicator user control whose constructor only loads its XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls
{
    public partial class BussyIndicatorCustom : UserControl
    {
        public BussyIndicatorCustom()
        {
            InitializeComponent();
        }
    }
}
