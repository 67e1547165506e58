using System.Windows.Controls;
using System.Windows.Interactivity;

namespace LANMEVEX.Core.Behaviors
{
    /// <summary>
    /// Selection behavior of a ListBox for items of type T.
    /// </summary>
    public class ListBoxSelectionBehavior<T> : Behavior<ListBox>
    {
    }
}
