using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Data;
using System.Windows.Automation.Peers;
using VelleLio.Silverlight.Base;
using System.Windows.Browser;
using VelleLio.Silverlight.Controls.Core;
using System.Windows.Threading;
using VelleLio.Silverlight.Base.Core;
using VelleLio.Silverlight.Base.ctrlMarquee;
using VelleLio.Silverlight.Base.CtrlFlowDocumentReader;
using System.Windows.Media.Effects;
using System.Windows.Interactivity;
using System.Windows.Resources;
using Microsoft.Expression.Interactivity.Core;


namespace VelleLio.Silverlight.Controls {
    public partial class ctrlGrid : UserControl {
    }    
}
