/*
 * Code-behind of a WPF user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe
{
    public partial class EingabeTabView : UserControl
    {
        public EingabeTabView()
        {
            InitializeComponent();
        }
    }
}
