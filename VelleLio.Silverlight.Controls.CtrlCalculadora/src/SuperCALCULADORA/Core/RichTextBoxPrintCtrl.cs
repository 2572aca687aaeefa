using System.Windows.Controls;

namespace VelleLio.SuperCALCULADORA.Core
{
    /// <summary>
    /// The calculator's paper tape: a rich text box that holds one paragraph per operation, shown and printed as is.
    /// </summary>
    public class RichTextBoxPrintCtrl : RichTextBox
    {
    }
}
