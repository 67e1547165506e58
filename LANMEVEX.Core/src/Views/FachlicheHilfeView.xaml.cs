/*
 * Code-behind of a WPF user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views
{
    public partial class FachlicheHilfeView : UserControl
    {
        public FachlicheHilfeView()
        {
            InitializeComponent();
        }
    }
}
