/*
 * Extends Telerik's auto-complete filtering so that an empty search text, or a search with no
 * matches, yields every item not in escapedItems instead of nothing; otherwise the base class's
 * matches are returned unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;

namespace LANMEVEX.Core.Behaviors
{
    public class TelerikAutoCompleteFilteringBehavior : FilteringBehavior
    {
        public override IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            var res = base.FindMatchingItems(searchText, items, escapedItems, textSearchPath, textSearchMode);
            if (String.IsNullOrEmpty(searchText) || !res.Any())
            {
                return ((IEnumerable<object>)items).Where(o => !escapedItems.Contains(o));
            }
            return res;
        }
    }
}
