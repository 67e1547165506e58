/*
 * View model over one DAL Eingabe, filled by Initialisieren, holding its IFeld collection and
 * flags for visibility, visibility change, Pflicht, complete filling, present input and changes.
 */
using Caliburn.Micro;
using LANMEVEX.Core.ViewModels.Eingabe.Felder;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe
{
    public interface IEingabeViewModel
    {
        DAL.Models.Eingabe Eingabe { get; }
        bool IstSichtbar { get; }
        bool IstSichtbarkeitGeaendert { get; }
        bool IstPflicht { get; }
        bool IstVollstaendigAusgefuellt { get; }
        bool EnthaeltEingaben { get; }
        bool HatAenderungen { get; }
        IObservableCollection<IFeld> Felder { get; }
        void Initialisieren(DAL.Models.Eingabe eingabe);
    }
}
