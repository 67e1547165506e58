/*
 * Code-behind whose constructor only loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    /// <summary>
    /// Interaktionslogik für TextfeldView.xaml
    /// </summary>
    public partial class TextfeldView : UserControl
    {
        public TextfeldView()
        {
            InitializeComponent();
        }
    }
}
