// Stand-in for Telerik UI for WPF's tab control, autocomplete box, filtering and theme (not served
// here): plain WPF controls with the members that the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTabControl : System.Windows.Controls.TabControl
    {
    }

    public enum TextSearchMode
    {
        Contains,
        StartsWith
    }

    /// <summary>
    /// Finds the items whose text (the property at textSearchPath) matches the search text.
    /// </summary>
    public class FilteringBehavior
    {
        public virtual IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            return items.Cast<object>().Where(item =>
            {
                var text = Convert.ToString(string.IsNullOrEmpty(textSearchPath) ? item : item.GetType().GetProperty(textSearchPath)?.GetValue(item, null)) ?? string.Empty;
                var treffer = textSearchMode == TextSearchMode.StartsWith
                    ? text.StartsWith(searchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)
                    : text.IndexOf(searchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0;
                return treffer && !escapedItems.Contains(item);
            }).ToList();
        }
    }

    /// <summary>
    /// A multiple-selection list that Populate narrows to the items matching the search text.
    /// </summary>
    public class RadAutoCompleteBox : ListBox
    {
        public RadAutoCompleteBox()
        {
            SelectionMode = SelectionMode.Multiple;
        }

        public string SearchText { get; set; }

        public string TextSearchPath { get; set; }

        public TextSearchMode TextSearchMode { get; set; }

        public FilteringBehavior FilteringBehavior { get; set; } = new FilteringBehavior();

        public bool IsDropDownOpen { get; set; }

        public void Populate(string searchText)
        {
            SearchText = searchText;
            var quelle = ItemsSource as IList ?? Items.Cast<object>().ToList();
            var treffer = new HashSet<object>(FilteringBehavior.FindMatchingItems(searchText, quelle, SelectedItems.Cast<object>(), TextSearchPath, TextSearchMode));
            Items.Filter = item => treffer.Contains(item) || SelectedItems.Contains(item);
            IsDropDownOpen = true;
        }
    }

    public static class VisualStudio2013Palette
    {
        public enum ColorVariation
        {
            Light,
            Dark
        }

        /// <summary>
        /// The stand-in has no themes; the plain WPF look stays.
        /// </summary>
        public static void LoadPreset(ColorVariation variation)
        {
        }
    }
}
