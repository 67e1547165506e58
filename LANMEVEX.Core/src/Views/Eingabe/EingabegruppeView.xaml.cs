/*
 * Code-behind of a WPF user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe
{
    public partial class EingabegruppeView : UserControl
    {
        public EingabegruppeView()
        {
            InitializeComponent();
        }
    }
}
