// Stand-in for the window manager of Caliburn.Micro's WPF platform part (not served here), on top of
// Caliburn.Micro.Core 5: shows a view model in a window with its located view.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, context, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, context, settings).Show();
        }

        protected virtual Window CreateWindow(object rootModel, object context, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, context);
            var window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
            if (rootModel is IHaveDisplayName)
            {
                window.SetBinding(Window.TitleProperty, new Binding(nameof(IHaveDisplayName.DisplayName)) { Source = rootModel });
            }

            ViewModelBinder.Bind(rootModel, window, context);
            ApplySettings(window, settings);
            WindowConductor.Conduct(rootModel, window);
            return window;
        }

        /// <summary>
        /// Sets each setting on the property of the same name, where the value fits its type.
        /// </summary>
        protected static void ApplySettings(object target, IEnumerable<KeyValuePair<string, object>> settings)
        {
            if (settings == null)
            {
                return;
            }

            foreach (var setting in settings)
            {
                var property = target.GetType().GetProperty(setting.Key);
                if (property != null && property.CanWrite && (setting.Value == null || property.PropertyType.IsInstanceOfType(setting.Value)))
                {
                    property.SetValue(target, setting.Value, null);
                }
            }
        }

        /// <summary>
        /// Activates the view model with its window, asks its close guard and deactivates it on close.
        /// </summary>
        private static class WindowConductor
        {
            public static void Conduct(object viewModel, Window window)
            {
                (viewModel as IActivate)?.ActivateAsync();
                var deactivatable = viewModel as IDeactivate;
                if (deactivatable != null)
                {
                    window.Closed += (s, e) => deactivatable.DeactivateAsync(true);
                }

                var guard = viewModel as IGuardClose;
                if (guard != null)
                {
                    var closeAllowed = false;
                    window.Closing += async (s, e) =>
                    {
                        if (closeAllowed)
                        {
                            return;
                        }

                        e.Cancel = true;
                        if (await guard.CanCloseAsync())
                        {
                            closeAllowed = true;
                            window.Close();
                        }
                    };
                }
            }
        }
    }
}
