/*
 * Code-behind of a WPF user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    public partial class DatumUhrzeitFeldView : UserControl
    {
        public DatumUhrzeitFeldView()
        {
            InitializeComponent();
        }
    }
}
