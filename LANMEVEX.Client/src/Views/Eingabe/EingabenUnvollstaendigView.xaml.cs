/*
 * Shows an input view in a RadWindow. Creating the view first closes any RadWindow already showing
 * an instance of it. Mouse-wheel scrolling of its scroll viewer is handled by the view itself.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace LANMEVEX.Client.Views.Eingabe
{
    public partial class EingabenUnvollstaendigView : UserControl
    {
        #region Constructors
        public EingabenUnvollstaendigView()
        {
            // Runs before InitializeComponent, so the new instance is never among the windows it
            // closes.
            foreach (Window window in Application.Current.Windows)
            {
                if (window.Content is Telerik.Windows.Controls.RadWindow)
                    if (((window.Content as Telerik.Windows.Controls.RadWindow).Content as EingabenUnvollstaendigView) != null)
                        (window.Content as Telerik.Windows.Controls.RadWindow).Close();
            }

            InitializeComponent();
        }
        #endregion

        #region Eventhandler
        /// <summary>
        /// Subtracts the raw wheel delta from the offset, so turning the wheel up scrolls up.
        /// Setting Handled stops other controls from handling the same wheel turn.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            (sender as ScrollViewer).ScrollToVerticalOffset((sender as ScrollViewer).VerticalOffset - e.Delta);
            e.Handled = true;
        }
        #endregion
    }
}
