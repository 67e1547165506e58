/*
 * Code-behind of a WPF user control; the constructor does nothing but load its XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    public partial class BranchengefaehrdungspotentialView : UserControl
    {
        public BranchengefaehrdungspotentialView()
        {
            InitializeComponent();
        }
    }
}
