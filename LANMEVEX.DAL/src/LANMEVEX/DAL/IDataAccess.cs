/*
 * Defines the contract for working with an opened template file. It covers reading the tab, group,
 * input and field structure, saving entered fields and remarks, deriving hazard potentials, and
 * loading or saving the branch, waste type and pollutant lists. DateiOeffnen and DateiSchliessen
 * bracket the work on a file. The structural reads descend one level per call, each taking a key
 * from the level above.
 */
using Caliburn.Micro;
using LANMEVEX.DAL.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LANMEVEX.DAL
{
    public interface IDataAccess
    {
        Dateiinfo Datei { get; }
        string LetzterFehler { get; }
        string GEFAVersion { get; }

        bool DateiOeffnen(string datei);
        bool DateiSchliessen();

        Task<IEnumerable<EingabeTab>> GibAlleTabsAsync();
        /// <summary>
        /// Groups are looked up by their tab's name, inputs by their group's name and fields by their
        /// input's ID.
        /// </summary>
        Task<IEnumerable<Eingabegruppe>> GibAlleEingabegruppenAsync(string tabID);
        Task<IEnumerable<Eingabe>> GibAlleEingabenAsync(string gruppenID);
        Task<IEnumerable<Feld>> GibAlleFelderAsync(string eingabeID);
        Task SpeichereEingabenAsync(IEnumerable<Feld> eingaben);
        Task SpeichereBemerkungenAsync(IEnumerable<Eingabe> bemerkungen);

        /// <summary>
        /// Hazard potentials are derived from a set of names. Branches and pollutants also take a
        /// path (Pfade), waste types do not, and each result comes back as a string.
        /// </summary>
        Task<string> GibBranchengefaehrdungspotentialAsync(IEnumerable<string> branchen, Pfade pfad);
        Task<string> GibAbfallartengefaehrdungspotentialAsync(IEnumerable<string> abfallarten);
        Task<string> GibSchadstoffegefaehrdungspotentialAsync(IEnumerable<string> schadstoffe, Pfade pfad);

        Task<IObservableCollection<Abfallart>> GibAbfallartenAsync();
        Task<IObservableCollection<Branche>> GibBranchenAsync();
        Task<IObservableCollection<Schadstoff>> GibSchadstoffeAsync();

        Task<bool> SpeicherAbfallartenAsync(IObservableCollection<Abfallart> abfallarten);
        Task<bool> SpeicherBranchenAsync(IObservableCollection<Branche> branchen);
        Task<bool> SpeicherSchadstoffeAsync(IObservableCollection<Schadstoff> schadstoffe);

        Task<bool> SpeicherVorlageAsync(Vorlage vorlage);

        string ErstelleNeueVorlageAufBasisEinerVorlage(string datei);
        /// <summary>
        /// Both builders take a design mode flag and return root objects whose setters only this
        /// assembly can use.
        /// </summary>
        Models.FachlicheHilfe.FachlicheHilfe GibFachlicheHilfe(bool istImDesignModus);
        Models.Gutachten.Gefaehrdungsabschaetzung GibGefaehrdungsabschaetzung(bool istImDesignModus);
    }
}
