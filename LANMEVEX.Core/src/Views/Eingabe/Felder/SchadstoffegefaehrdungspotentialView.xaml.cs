/*
 * Code-behind for a user control whose constructor only loads its XAML layout and adds no logic.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    /// <summary>
    /// Interaktionslogik für SchadstoffegefaehrdungspotentialView.xaml
    /// </summary>
    public partial class SchadstoffegefaehrdungspotentialView : UserControl
    {
        public SchadstoffegefaehrdungspotentialView()
        {
            InitializeComponent();
        }
    }
}
