using Caliburn.Micro;
using LANMEVEX.Core.ViewModels.Eingabe;

namespace LANMEVEX.Core.ViewModels
{
    /// <summary>
    /// The expert-help pane: the groups of the active tab and the input that has the focus.
    /// </summary>
    public interface IFachlicheHilfeViewModel : IScreen
    {
        IObservableCollection<IEingabegruppeViewModel> Eingabegruppen { get; }

        IEingabeViewModel EingabeHatFocus { get; }
    }
}
