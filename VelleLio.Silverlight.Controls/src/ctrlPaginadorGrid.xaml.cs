/*
 * Page-navigation control for grids, built on DataPager, that only loads its markup in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls
{
#pragma warning disable 1591
    public partial class ctrlPaginadorGrid : System.Windows.Controls.DataPager
    {
        public ctrlPaginadorGrid()
        {
            InitializeComponent();
        }
    }
#pragma warning restore 1591
}
