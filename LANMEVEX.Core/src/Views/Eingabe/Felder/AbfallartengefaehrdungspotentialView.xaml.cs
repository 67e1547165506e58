/*
 * Code-behind of a WPF user control; its constructor does nothing but load the XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    public partial class AbfallartengefaehrdungspotentialView : UserControl
    {
        public AbfallartengefaehrdungspotentialView()
        {
            InitializeComponent();
        }
    }
}
