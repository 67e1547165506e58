/*
 * View model over one Eingabegruppe, filled by Initialisieren, holding its IEingabeViewModel
 * items, initialisation and change flags, and a PropertyChanged event.
 */
using System.ComponentModel;
using Caliburn.Micro;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe
{
    public interface IEingabegruppeViewModel
    {
        Eingabegruppe Gruppe { get; }
        IObservableCollection<IEingabeViewModel> Eingaben { get; }
        bool IstInitialisiert { get; }
        bool HatAenderungen { get; }
        void Initialisieren(Eingabegruppe gruppe);
        event PropertyChangedEventHandler PropertyChanged;
    }
}
