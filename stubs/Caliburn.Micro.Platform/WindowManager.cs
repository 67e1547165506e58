// Stand-in for the window manager of Caliburn.Micro's WPF platform part (not served here), on top of
// Caliburn.Micro.Core 5: the contract that the program's own window manager fills.
using System.Collections.Generic;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public abstract class WindowManager : IWindowManager
    {
        public abstract bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        public abstract void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);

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
    }
}
