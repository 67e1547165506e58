/*
 * Code-behind for a user control that adds no behaviour of its own; its constructor only loads the
 * control's XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    /// <summary>
    /// Interaktionslogik für EntscheidungsfeldView.xaml
    /// </summary>
    public partial class EntscheidungsfeldView : UserControl
    {
        public EntscheidungsfeldView()
        {
            InitializeComponent();
        }

        
    }
}
