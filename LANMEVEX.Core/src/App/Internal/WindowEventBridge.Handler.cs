using System.Threading.Tasks;
using Caliburn.Micro;
using Telerik.Windows.Controls;

namespace App.Internal
{
    /// <summary>
    /// Closing the window deactivates the view model, closing the view model closes the window,
    /// and the close guard decides before the window closes.
    /// </summary>
    internal sealed partial class WindowEventBridge
    {
        private void ViewCloseHandler(object sender, WindowClosedEventArgs e)
        {
            var deactivatable = (IDeactivate)_viewModel;
            deactivatable.Deactivated -= ViewModelDeactivatedHandler;

            if (_hasDeactivated)
            {
                return;
            }

            _hasClosed = true;
            deactivatable.DeactivateAsync(true);
        }

        private Task ViewModelDeactivatedHandler(object sender, DeactivationEventArgs e)
        {
            if (!e.WasClosed)
            {
                return Task.CompletedTask;
            }

            ((IDeactivate)_viewModel).Deactivated -= ViewModelDeactivatedHandler;

            if (!_hasClosed)
            {
                _hasDeactivated = true;
                _window.Close();
            }

            return Task.CompletedTask;
        }

        private async void WindowPreviewClosedHandler(object sender, WindowPreviewClosedEventArgs e)
        {
            // The second close, after the guard agreed, goes through.
            if (_closeGuardResult)
            {
                return;
            }

            e.Cancel = true;
            // Returns from Closing first: WPF refuses Close while the window is closing.
            await Task.Yield();
            if (await ((IGuardClose)_viewModel).CanCloseAsync())
            {
                _closeGuardResult = true;
                _window.Close();
            }
        }
    }
}
