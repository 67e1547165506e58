/*
 * Code-behind for a user control with two RadAutoCompleteBox event handlers: losing focus discards
 * the typed search text, and double-clicking repopulates the suggestions from that text.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    /// <summary>
    /// Interaktionslogik für MehrfachauswahlfeldView.xaml
    /// </summary>
    public partial class MehrfachauswahlfeldView : UserControl
    {
        public MehrfachauswahlfeldView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing SearchText leaves no half-typed filter behind once the user leaves the box.
        /// </summary>
        private void RadAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as RadAutoCompleteBox).SearchText = null;
        }

        private void RadAutoCompleteBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RadAutoCompleteBox box = sender as RadAutoCompleteBox;
            // Repopulating is skipped while the drop-down is already open.
            if (!box.IsDropDownOpen)
            {
                box.Populate(box.SearchText);
            }
        }
    }
}
