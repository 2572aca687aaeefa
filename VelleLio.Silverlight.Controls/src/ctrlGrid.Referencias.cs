using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using VelleLio.Silverlight.Base;
using System.Windows.Browser;
using VelleLio.Silverlight.Controls.Core;
using System.Windows.Threading;
using VelleLio.Silverlight.Base.Core;
using System.Windows.Media.Effects;
using System.Windows.Interactivity;
using System.Windows.Resources;


namespace VelleLio.Silverlight.Controls {
    public partial class ctrlGrid : UserControl {
    }    
}
