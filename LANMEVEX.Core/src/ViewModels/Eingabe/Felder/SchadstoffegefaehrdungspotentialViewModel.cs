/*
 * Fills a field from a data-access query each time a SchadstoffeauswahlGeaendertMessage arrives
 * through the event aggregator. The query takes the message's Schadstoffe and the field's Pfad,
 * and its task is passed to SetzeWertAusAbfrageAsync and awaited.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;


namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public class SchadstoffegefaehrdungspotentialViewModel : AbstractFeldViewModelBase, IHandle<SchadstoffeauswahlGeaendertMessage>
    {
        private readonly IDataAccess _dataAccess;
        public SchadstoffegefaehrdungspotentialViewModel(Feld feld, IDataAccess dataAccess)
            : base(feld)
        {
            _log.Info("Auswahlsatz: Feldtyp wird gesetzt.", "");

            this._dataAccess = dataAccess;

            // The view model subscribes only when the field has no display exceptions and causes
            // none itself; otherwise it never receives the message.
            if (feld.Anzeigeausnahmen.Count == 0)//damit das noch in lookuptable nicht gelöscht wird
            {

                if (!feld.BewirktAnzeigeausnahme)
                {
                    _eventAggregator.Subscribe(this);
                }

            }
        }

        public async Task HandleAsync(SchadstoffeauswahlGeaendertMessage message, CancellationToken cancellationToken)
        {
            // A field without a Pfad ignores the message, which also keeps the cast to Pfade from
            // running on null.
            if (this.Feld.Pfad != null)
            {
                _log.Info("Auswahlsatz Schadstoffegefaehrdungspotential Handle: " + string.Join(", ", message.Schadstoffe), "");
                await SetzeWertAusAbfrageAsync(this._dataAccess.GibSchadstoffegefaehrdungspotentialAsync(message.Schadstoffe, (Pfade)this.Feld.Pfad));
            }
        }
    }
}
