/*
 * Code-behind of an input's user control; when it gets focus, it publishes the input's ID as a
 * FocusGeaendertMessage through the shared event aggregator.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.ViewModels.Eingabe;

namespace LANMEVEX.Core.Views.Eingabe
{
    public partial class EingabeView : UserControl
    {
        public EingabeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tells the expert help which input has the focus.
        /// </summary>
        private void EingabeView_GotFocus(object sender, RoutedEventArgs e)
        {
            // If DataContext is null or of another type, nothing is published.
            var eingabe = DataContext as IEingabeViewModel;
            if (eingabe != null)
            {
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(new FocusGeaendertMessage(eingabe.Eingabe.ID));
            }
        }
    }
}
