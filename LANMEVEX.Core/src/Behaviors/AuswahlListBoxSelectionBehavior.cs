/*
 * Closes the generic ListBoxSelectionBehavior over the Auswahl model type.
 */
using System.Windows;
using System.Windows.Interactivity;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.Behaviors
{
    public class AuswahlListBoxSelectionBehavior : ListBoxSelectionBehavior<Auswahl> { }
}
