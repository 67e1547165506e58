// Stand-in for Caliburn.Micro's WPF view location and binding by name (not served here): the view type
// follows from the view model's type name, named elements bind to the view model's members.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    /// <summary>
    /// The assemblies that the bootstrapper hands in for view lookup.
    /// </summary>
    public static class AssemblySource
    {
        public static readonly List<Assembly> Instance = new List<Assembly>();
    }

    public static class ViewLocator
    {
        /// <summary>
        /// "A.ViewModels.B.CViewModel" gives the view type "A.Views.B.CView".
        /// </summary>
        public static UIElement LocateForModel(object model, object context)
        {
            var modelType = model.GetType();
            var viewName = modelType.FullName.Replace(".ViewModels.", ".Views.");
            if (viewName.EndsWith("Model"))
            {
                viewName = viewName.Substring(0, viewName.Length - "Model".Length);
            }

            var viewType = AssemblySource.Instance.Concat(new[] { modelType.Assembly })
                .Select(a => a.GetType(viewName)).FirstOrDefault(t => t != null);
            return viewType != null
                ? (UIElement)Activator.CreateInstance(viewType)
                : new TextBlock { Text = viewName + " not found." };
        }
    }

    /// <summary>
    /// Attached property that shows a view model with its located and bound view.
    /// </summary>
    public static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (ContentControl)d;
            if (e.NewValue == null)
            {
                host.Content = null;
                return;
            }

            var view = ViewLocator.LocateForModel(e.NewValue, null);
            ViewModelBinder.Bind(e.NewValue, view, null);
            host.Content = view;
        }
    }

    public static class ViewModelBinder
    {
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            var element = view as FrameworkElement;
            if (element == null)
            {
                return;
            }

            element.DataContext = viewModel;
            var viewModelType = viewModel.GetType();
            foreach (var named in NamedElements(element).ToList())
            {
                BindByName(viewModelType, named);
            }

            (viewModel as IViewAware)?.AttachView(element, context);
        }

        private static IEnumerable<FrameworkElement> NamedElements(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<FrameworkElement>())
            {
                if (!string.IsNullOrEmpty(child.Name))
                {
                    yield return child;
                }

                foreach (var named in NamedElements(child))
                {
                    yield return named;
                }
            }
        }

        private static void BindByName(Type viewModelType, FrameworkElement element)
        {
            var name = element.Name;
            var method = viewModelType.GetMethod(name, Type.EmptyTypes);
            if (method != null && (element is ButtonBase || element is MenuItem))
            {
                // A button or menu item calls the method of its name; its guard enables it.
                var routedEvent = element is MenuItem ? MenuItem.ClickEvent : ButtonBase.ClickEvent;
                element.AddHandler(routedEvent, new RoutedEventHandler((s, e) => method.Invoke(element.DataContext, null)));
                var guard = viewModelType.GetProperty("Kann" + name);
                if (guard != null)
                {
                    element.SetBinding(UIElement.IsEnabledProperty, guard.Name);
                }

                return;
            }

            var property = viewModelType.GetProperty(name);
            if (property == null)
            {
                return;
            }

            ElementConvention convention;
            if (ConventionManager.Conventions.TryGetValue(element.GetType(), out convention))
            {
                convention.ApplyBinding(viewModelType, name, property, element, convention);
            }
            else if (element is ContentControl)
            {
                ConventionManager.SetBindingWithoutBindingOrValueOverwrite(viewModelType, name, property, element, null, View.ModelProperty);
            }
            else if (element is TextBox || element is TextBlock)
            {
                ConventionManager.SetBindingWithoutBindingOrValueOverwrite(viewModelType, name, property, element, null,
                    element is TextBox ? TextBox.TextProperty : TextBlock.TextProperty);
            }
            else if (element is ItemsControl)
            {
                var itemsControl = (ItemsControl)element;
                ConventionManager.SetBindingWithoutBindingOrValueOverwrite(viewModelType, name, property, element, null, ItemsControl.ItemsSourceProperty);
                if (itemsControl.ItemTemplate == null && string.IsNullOrEmpty(itemsControl.DisplayMemberPath) && property.PropertyType.IsGenericType)
                {
                    var itemType = property.PropertyType.GetGenericArguments().First();
                    if (!itemType.IsValueType && itemType != typeof(string))
                    {
                        itemsControl.ItemTemplate = ConventionManager.DefaultItemTemplate;
                    }
                }

                if (element is Selector)
                {
                    ConventionManager.ConfigureSelectedItem(element, Selector.SelectedItemProperty, viewModelType, name);
                }
            }
        }
    }
}
