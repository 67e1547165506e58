/*
 * Code-behind for a user control with a Telerik autocomplete box that loads its XAML, sets
 * Caliburn.Micro's global log factory to Log, and handles two events of the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Telerik.Windows.Controls;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    public partial class BranchenView : UserControl
    {
        public BranchenView()
        {
            this.InitializeComponent();
            LogManager.GetLog = type => new Log(type);
        }

        /// <summary>
        /// Clearing SearchText on lost focus leaves no half-typed text behind in the box.
        /// </summary>
        private void RadAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            System.Console.WriteLine("RadAutoCompleteBox_LostFocus");
            ((RadAutoCompleteBox)(sender)).SearchText = null;
        }

        private void RadAutoCompleteBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            System.Console.WriteLine("RadAutoCompleteBox_MouseDoubleClick");
            RadAutoCompleteBox clickSender = (RadAutoCompleteBox)(sender);
            // Populate runs only while the drop-down is closed and filters with whatever search
            // text is already in the box.
            if (!clickSender.IsDropDownOpen)
            {
                clickSender.Populate(clickSender.SearchText);
            }
        }
    }
}
