using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace LANMEVEX.Core.Behaviors
{
    /// <summary>
    /// Keeps a ListBox's selected items and the bound list of T in step, in both directions.
    /// </summary>
    public class ListBoxSelectionBehavior<T> : Behavior<ListBox>
    {
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems", typeof(IList<T>), typeof(ListBoxSelectionBehavior<T>), new PropertyMetadata(null, (d, e) => ((ListBoxSelectionBehavior<T>)d).UebernehmeAuswahl()));

        private bool _wirdGesetzt;

        public IList<T> SelectedItems
        {
            get { return (IList<T>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        protected override void OnAttached()
        {
            AssociatedObject.SelectionMode = SelectionMode.Multiple;
            AssociatedObject.SelectionChanged += ListBox_SelectionChanged;
            UebernehmeAuswahl();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= ListBox_SelectionChanged;
        }

        private void UebernehmeAuswahl()
        {
            if (AssociatedObject == null || SelectedItems == null || _wirdGesetzt)
            {
                return;
            }

            _wirdGesetzt = true;
            AssociatedObject.SelectedItems.Clear();
            foreach (var item in SelectedItems)
            {
                AssociatedObject.SelectedItems.Add(item);
            }

            _wirdGesetzt = false;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedItems == null || _wirdGesetzt)
            {
                return;
            }

            _wirdGesetzt = true;
            foreach (var item in e.RemovedItems.OfType<T>())
            {
                SelectedItems.Remove(item);
            }

            foreach (var item in e.AddedItems.OfType<T>().Where(i => !SelectedItems.Contains(i)))
            {
                SelectedItems.Add(item);
            }

            _wirdGesetzt = false;
        }
    }
}
