/*
 * A GridSplitter whose constructor only loads its XAML-defined appearance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlSeparadorGrid : GridSplitter
    {
        public ctrlSeparadorGrid()
        {
            InitializeComponent();
        }
    }
}
