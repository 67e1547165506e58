/*
 * Keeps a WPF selector's selection and a bound view model collection in step, in both directions,
 * through the attached SelectedItems property. Setting that property on a ListBox or MultiSelector
 * hooks the control's SelectionChanged event, which copies added and removed items into the bound
 * collection. It also hooks the collection's CollectionChanged event, which pushes the
 * collection's contents back into the control's SelectedItems. A per-element IsBusy flag is set by
 * whichever side is writing, so the other side ignores the echo its writes cause and the two
 * handlers do not feed each other.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LANMEVEX.Core.Behaviors
{
    public class SelectedItemsBahavior
    {
        #region Attached properties
        /// <summary>
        /// The declared type is INotifyCollectionChanged, but GetSelectedItems casts the value to
        /// IList, so a bound collection has to implement both.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached(
            "SelectedItems",
            typeof(INotifyCollectionChanged),
            typeof(SelectedItemsBahavior),
            new PropertyMetadata(null, SelectedItems_Changed));

        public static void SetSelectedItems(DependencyObject d, INotifyCollectionChanged value)
        {
            d.SetValue(SelectedItemsProperty, value);
        }

        public static IList GetSelectedItems(DependencyObject element)
        {
            return (IList)element.GetValue(SelectedItemsProperty);
        }

        /// <summary>
        /// Per-element reentrancy flag; while it is true, both handlers skip their work.
        /// </summary>
        private static readonly DependencyProperty IsBusyProperty = DependencyProperty.RegisterAttached(
            "IsBusy",
            typeof(bool),
            typeof(SelectedItemsBahavior),
            new PropertyMetadata(false));

        /// <summary>
        /// Per-element handler added to the bound collection, kept so that it can be removed again
        /// when another collection is bound.
        /// </summary>
        private static readonly DependencyProperty CollectionChangedHandlerProperty = DependencyProperty.RegisterAttached(
            "CollectionChangedHandler",
            typeof(NotifyCollectionChangedEventHandler),
            typeof(SelectedItemsBahavior),
            new PropertyMetadata(null));

        /// <summary>
        /// Runs on each change of SelectedItems. Elements that are neither a MultiSelector nor a
        /// ListBox leave selectedItems null and get no hooks.
        /// </summary>
        private static void SelectedItems_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // get selected items - for multi select or single select
            IList selectedItems = null;

            if (d is MultiSelector multiSelect)
            {
                selectedItems = multiSelect.SelectedItems;
                multiSelect.SelectionChanged += Selector_SelectionChanged;
            }

            if (d is ListBox listBox)
            {
                selectedItems = listBox.SelectedItems;
                // Extended mode lets the list box hold several selected items, as the bound
                // collection may hold several.
                listBox.SelectionMode = SelectionMode.Extended;
                listBox.SelectionChanged += Selector_SelectionChanged;
            }

            if (selectedItems == null)
            {
                return;
            }

            if (e.OldValue is INotifyCollectionChanged)
            {
                // The handler stored for this element is the one that was added, so it is really
                // removed.
                (e.OldValue as INotifyCollectionChanged).CollectionChanged -= (NotifyCollectionChangedEventHandler)d.GetValue(CollectionChangedHandlerProperty);
            }
            if (e.NewValue is INotifyCollectionChanged)
            {
                // The lambda captures d and selectedItems, so each element gets its own handler,
                // and that instance is stored below so it can be removed later.
                NotifyCollectionChangedEventHandler handler = (o, args) =>
                    {
                        if (GetIsBusy(d))
                        {
                            return;
                        }

                        SetIsBusy(d, true);

                        // if view model items are re-ordered, re-select items
                        if (0 == (args.NewItems?.Count ?? 0) && 0 == (args.OldItems?.Count ?? 0))
                        {
                            // Reached only for changes carrying no new or old items, such as a
                            // Reset. The selector then selects exactly the collection's items.
                            // Adds and removes leave the selection alone.
                            selectedItems.Clear();
                            // o is the sender, the bound collection itself, cast to IList.
                            foreach (var item in (IList)o)
                            {
                                selectedItems.Add(item);
                            }
                        }

                        SetIsBusy(d, false);
                    };
                d.SetValue(CollectionChangedHandlerProperty, handler);
                (e.NewValue as INotifyCollectionChanged).CollectionChanged += handler;
            }
        }

        /// <summary>
        /// Mirrors one selection change into the bound list. Example: with A and B selected,
        /// clicking C alone gives RemovedItems A, B and AddedItems C, which leaves the list as [C].
        /// The Contains checks stop an item from being removed twice or added twice.
        /// </summary>
        private static void Selector_SelectionChanged(object d, SelectionChangedEventArgs e)
        {
            var target = d as DependencyObject;

            if (!GetIsBusy(target))
            {
                SetIsBusy(target, true);

                var list = GetSelectedItems(target);

                foreach (var o in e.RemovedItems)
                {
                    if (list.Contains(o))
                    {
                        list.Remove(o);
                    }
                }

                foreach (var o in e.AddedItems)
                {
                    if (!list.Contains(o))
                    {
                        list.Add(o);
                    }
                }

                SetIsBusy(target, false);
            }
        }

        private static void SetIsBusy(DependencyObject element, bool value)
        {
            element.SetValue(IsBusyProperty, value);
        }

        private static bool GetIsBusy(DependencyObject element)
        {
            return (bool)element.GetValue(IsBusyProperty);
        }
        #endregion
    }
}
