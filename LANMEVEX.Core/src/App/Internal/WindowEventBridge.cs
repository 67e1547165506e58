/*
 * Ties a view model's Caliburn.Micro lifecycle to a RadWindow. The constructor activates an
 * IActivate model at once and attaches handlers only for the interfaces the model implements.
 */
using System.Windows;
using Caliburn.Micro;
using Telerik.Windows.Controls;

namespace App.Internal
{
    internal sealed partial class WindowEventBridge
    {
	    private readonly RadWindow _window;
	    private readonly object _viewModel;
		private bool _hasDeactivated;
		private bool _hasClosed;
		private bool _closeGuardResult;

		public WindowEventBridge(object viewModel, RadWindow window)
		{
			_viewModel = viewModel;
			_window = window;

			var activatable = viewModel as IActivate;

			if (activatable != null)
			{
				activatable.ActivateAsync();
			}

			var deactivatable = viewModel as IDeactivate;
			if (deactivatable != null)
			{
				// Both handlers are attached together, and only for IDeactivate models; any other
				// model gets neither.
				window.Closed += ViewCloseHandler;
				deactivatable.Deactivated += ViewModelDeactivatedHandler;
			}

			var closeGuard = viewModel as IGuardClose;
			if (closeGuard != null)
			{
				// PreviewClosed is raised before the window closes, and it is hooked only for
				// IGuardClose models.
				window.PreviewClosed += WindowPreviewClosedHandler;
			}
		}
    }
}
