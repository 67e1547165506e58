using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    /// <summary>
    /// Wert is replaced by the looked-up hazard potential whenever the waste type selection
    /// changes. Waste types have one rating, so no path is needed.
    /// </summary>
    public class AbfallartengefaehrdungspotentialViewModel : AbstractFeldViewModelBase, IHandle<AbfallartenauswahlGeaendertMessage>
    {
        private readonly IDataAccess _dataAccess;

        public AbfallartengefaehrdungspotentialViewModel(Feld feld, IDataAccess dataAccess) : base(feld)
        {
            _dataAccess = dataAccess;

            // The base constructor has already subscribed fields with display exceptions.
            if (feld.Anzeigeausnahmen.Count == 0 && feld.BewirktAnzeigeausnahme == false)
            {
                _eventAggregator.Subscribe(this);
            }
        }

        public async Task HandleAsync(AbfallartenauswahlGeaendertMessage message, CancellationToken cancellationToken)
        {
            _log.Info($"Aktualisierung in Abfallartengefaehrdungspotential (Abfallarten {string.Join(", ", message.Abfallarten)})");

            await SetzeWertAusAbfrageAsync(_dataAccess.GibAbfallartengefaehrdungspotentialAsync(message.Abfallarten));
        }
    }
}
