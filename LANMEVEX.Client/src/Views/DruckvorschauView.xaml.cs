/*
 * Code-behind of a WPF user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace LANMEVEX.Client.Views
{
    public partial class DruckvorschauView : UserControl
    {
        public DruckvorschauView()
        {
            InitializeComponent();
        }
    }
}
