/*
 * RadWindow shell that sizes itself from Systemparameter on load and hides its host window from
 * the taskbar.
 */
using System.Windows;
using Telerik.Windows.Controls;

using Caliburn.Micro;


namespace LANMEVEX.Client.Views
{
    public partial class ShellView : RadWindow
    {
		public ShellView()
		{
			InitializeComponent();
		}

		private void RadWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// https://caliburnmicro.com/documentation/using-the-telerik-windowmanager
			var systemparameter = IoC.Get<LANMEVEX.Core.Klassen.Systemparameter>();

			// Bootstrapper registers 700 by 750 as the normal size.
			this.Width = systemparameter.NormaleFenstergroesse.Width;
			this.Height = systemparameter.NormaleFenstergroesse.Height;

			var radWindow = sender as RadWindow;
			var window = Window.GetWindow(radWindow);

			// GetWindow may return null, so the host window is changed only when one exists.
			if (window != null)
				window.ShowInTaskbar = false;
		}
	}
}
