using System.Windows.Controls;

namespace VelleLio.Silverlight.Controls
{
    // ControlBase.xaml and Popup.xaml hold only an empty root grid. WPF's markup compiler refuses a XAML view whose
    // root is a class that itself comes from XAML (MC6017), and ten views are rooted on these two, so the two bases
    // build their grid here instead of through compiled XAML.
    public partial class ControlBase
    {
        private void InitializeComponent()
        {
            Content = new Grid { Name = "LayoutRoot" };
        }
    }

    public partial class Popup
    {
        private void InitializeComponent()
        {
            Content = new Grid { Name = "LayoutRoot" };
        }
    }
}
