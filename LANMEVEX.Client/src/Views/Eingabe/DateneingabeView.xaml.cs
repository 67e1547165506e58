/*
 * Code-behind of a WPF user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Client.Views.Eingabe
{
    public partial class DateneingabeView : UserControl
    {
        public DateneingabeView()
        {
            InitializeComponent();
        }
    }
}
