/*
 * Caliburn.Micro screen for one EingabeTab, filled by Initialisieren and reporting whether it is
 * initialised and has changes.
 */
using Caliburn.Micro;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe
{
    public interface IEingabeTabViewModel : IScreen
    {
        bool IstInitialisiert { get; }
        bool HatAenderungen { get; }
        void Initialisieren(EingabeTab tab);
    }
}
