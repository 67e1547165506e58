/*
 * Fills a hazard-potential field from the current branch selection. Each
 * BranchenauswahlGeaendertMessage triggers a data-access lookup for the chosen branches and the
 * Feld's Pfad, and the result is written to Wert through the base class's newest-result-wins
 * helper.
 */
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    /// <summary>
    /// Auswahl der Augängungsgefährdungsmerkmale bei Näherungswerten
    /// </summary>
    public class BranchengefaehrdungspotentialViewModel : AbstractFeldViewModelBase, IHandle<BranchenauswahlGeaendertMessage>
    {
        private readonly IDataAccess _dataAccess;

        #region Konstruktor

        public BranchengefaehrdungspotentialViewModel(Feld feld, IDataAccess dataAccess) : base(feld)
        {
            _log.Info("Erstelle Auswahlfeld");

            _dataAccess = dataAccess;

            // The base constructor already subscribes the instance when the field has exceptions
            // or causes them. Caliburn then delivers this message type as well, so this subscribes
            // only in the remaining case.
            if (feld.Anzeigeausnahmen.Count == 0)
            {
                if (feld.BewirktAnzeigeausnahme == false)
                {
                    // Wenn neine weiteren Regeln -  Regeln nur beim Überschreiten der Branchen-Seite ausführen

                    // Berechnung des Augängungsgefährdungsmerkmals
                    _eventAggregator.Subscribe(this);
                }
            }
        }

        #endregion Konstruktor

        #region Interface-Implementierung

        #region Interface Empfänger

        async public Task HandleAsync(BranchenauswahlGeaendertMessage message, CancellationToken cancellationToken)
        {
            // Without a Pfad no lookup is made, and Wert keeps its current value.
            if (Feld.Pfad != null)
            {
                _log.Info($"Aktualisierung in Branchengefaehrdungspotential (DS-Wert in Branchen {string.Join(", ", message.Branchen)}");

                // Routing through SetzeWertAusAbfrageAsync means that, after quick successive
                // branch changes, only the newest lookup's result is stored.
                await SetzeWertAusAbfrageAsync(_dataAccess.GibBranchengefaehrdungspotentialAsync(message.Branchen, Feld.Pfad.Value));
            }
        }

        #endregion Interface Empfänger

        #endregion Interface-Implementierung
    }
}
