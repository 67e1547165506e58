// Stand-in for the binding conventions of Caliburn.Micro's WPF platform part (not served here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public class ElementConvention
    {
        /// <summary>
        /// Binds the element: view model type, property path, property, element, this convention.
        /// </summary>
        public Func<Type, string, PropertyInfo, FrameworkElement, ElementConvention, bool> ApplyBinding { get; set; }
    }

    public static class ConventionManager
    {
        internal static readonly Dictionary<Type, ElementConvention> Conventions = new Dictionary<Type, ElementConvention>();

        private static DataTemplate _defaultItemTemplate;

        /// <summary>
        /// Shows each item, a view model, with its located view.
        /// </summary>
        public static DataTemplate DefaultItemTemplate
        {
            get
            {
                if (_defaultItemTemplate == null)
                {
                    var factory = new FrameworkElementFactory(typeof(ContentControl));
                    factory.SetBinding(View.ModelProperty, new Binding());
                    factory.SetValue(Control.IsTabStopProperty, false);
                    _defaultItemTemplate = new DataTemplate { VisualTree = factory };
                }

                return _defaultItemTemplate;
            }
        }

        public static ElementConvention AddElementConvention<T>(DependencyProperty bindableProperty, string parameterProperty, string eventName)
        {
            var convention = new ElementConvention
            {
                ApplyBinding = (viewModelType, path, property, element, c) =>
                    SetBindingWithoutBindingOrValueOverwrite(viewModelType, path, property, element, c, bindableProperty)
            };
            Conventions[typeof(T)] = convention;
            return convention;
        }

        /// <summary>
        /// Binds the property to the path unless the element already has a binding or a value there;
        /// TwoWay only where the setter is public, as WPF refuses it otherwise.
        /// </summary>
        public static bool SetBindingWithoutBindingOrValueOverwrite(Type viewModelType, string path, PropertyInfo property,
            FrameworkElement element, ElementConvention convention, DependencyProperty bindableProperty)
        {
            if (BindingOperations.GetBindingBase(element, bindableProperty) != null
                || element.ReadLocalValue(bindableProperty) != DependencyProperty.UnsetValue)
            {
                return false;
            }

            element.SetBinding(bindableProperty, new Binding(path) { Mode = property.GetSetMethod() != null ? BindingMode.TwoWay : BindingMode.OneWay });
            return true;
        }

        /// <summary>
        /// Binds the selection of "Items" to "ActiveItem".
        /// </summary>
        public static void ConfigureSelectedItem(FrameworkElement selector, DependencyProperty selectedItemProperty, Type viewModelType, string path)
        {
            var selected = path == "Items" ? viewModelType.GetProperty("ActiveItem") : null;
            if (selected != null && BindingOperations.GetBindingBase(selector, selectedItemProperty) == null)
            {
                selector.SetBinding(selectedItemProperty, new Binding(selected.Name) { Mode = BindingMode.TwoWay });
            }
        }

        /// <summary>
        /// Shows the display name of each item as its header.
        /// </summary>
        public static void ApplyHeaderTemplate(FrameworkElement element, DependencyProperty templateProperty, DependencyProperty selectorProperty, Type viewModelType)
        {
            if (element.ReadLocalValue(templateProperty) != DependencyProperty.UnsetValue || element.ReadLocalValue(selectorProperty) != DependencyProperty.UnsetValue)
            {
                return;
            }

            var factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.SetBinding(TextBlock.TextProperty, new Binding(nameof(IHaveDisplayName.DisplayName)));
            element.SetValue(templateProperty, new DataTemplate { VisualTree = factory });
        }
    }
}
