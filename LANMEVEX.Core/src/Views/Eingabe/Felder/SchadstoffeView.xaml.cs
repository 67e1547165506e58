/*
 * Code-behind for a user control with two RadAutoCompleteBox event handlers: leaving the box
 * resets its search text, and a double-click fills the drop-down from the current text.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    /// <summary>
    /// Interaktionslogik für SchadstoffeView.xaml
    /// </summary>
    public partial class SchadstoffeView : UserControl
    {
        public SchadstoffeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting SearchText to null drops any unfinished input when focus moves away.
        /// </summary>
        private void RadAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as RadAutoCompleteBox).SearchText = null;
        }

        private void RadAutoCompleteBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RadAutoCompleteBox box = sender as RadAutoCompleteBox;
            // Population runs only when the drop-down is closed.
            if (!box.IsDropDownOpen)
            {
                box.Populate(box.SearchText);
            }
        }
    }
}
