/*
 * Keeps track of which input in the active input tab currently has focus, so it can be shown as
 * domain help. An EingabeTabAktiviertMessage from the event aggregator hands over the tab's input
 * groups. Each later FocusGeaendertMessage looks up the input with the message's ID in those
 * groups and publishes it as EingabeHatFocus. The lookup reads the groups from the tab message, so
 * a tab message is expected to arrive before any focus message.
 */
namespace LANMEVEX.Core.ViewModels
{
    using Caliburn.Micro;
    using LANMEVEX.Core.Messages;
    using LANMEVEX.Core.ViewModels.Eingabe;
    using LANMEVEX.DAL;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Hält Informationen des derzeit aktiven Eingabefelds
    /// </summary>
    public class FachlicheHilfeViewModel : Screen, IFachlicheHilfeViewModel,
        IHandle<EingabeTabAktiviertMessage>, IHandle<FocusGeaendertMessage>
    {
        private readonly ILog log;
        private readonly IEventAggregator eventAggregator;
        private readonly IDataAccess dataAccess;
        private readonly TaskScheduler taskScheduler;

        private IObservableCollection<IEingabegruppeViewModel> _eingabegruppen;
        private IEingabeViewModel _eingabeHatFocus;


        public FachlicheHilfeViewModel(IEventAggregator eventAggregator, IDataAccess dataAccess)
        {
            this.log = LogManager.GetLog(GetType());
            this.log.Info($"Initialisierung {nameof(FachlicheHilfeViewModel)}.");

            this.eventAggregator = eventAggregator;
            // Registers this instance for both handled message types; without it neither
            // HandleAsync method is called.
            this.eventAggregator.Subscribe(this);

            this.dataAccess = dataAccess;
            this.taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            this.DisplayName = "Fachliche Hilfe";
        }

        public IObservableCollection<IEingabegruppeViewModel> Eingabegruppen
        {
            get { return _eingabegruppen; }
            // The private setter raises no change notification; the tab handler raises it itself
            // after assigning.
            private set { _eingabegruppen = value; }
        }

        public IEingabeViewModel EingabeHatFocus
        {
            get { return _eingabeHatFocus; }
            private set
            {
                // Raises PropertyChanged only when a different input takes focus, so repeated
                // focus messages for the same input cause no view update.
                if (_eingabeHatFocus != value)
                {
                    _eingabeHatFocus = value;
                    NotifyOfPropertyChange(nameof(EingabeHatFocus));
                }
            }
        }

        public async Task HandleAsync(EingabeTabAktiviertMessage message, CancellationToken cancellationToken)
        {
            this.log.Info($"{nameof(EingabeTabAktiviertMessage)} in {nameof(FachlicheHilfeViewModel)} gehandelt.");

            // The collection reference from the message replaces any groups of a previously
            // activated tab.
            this.Eingabegruppen = message.Eingabegruppen;

            NotifyOfPropertyChange(nameof(Eingabegruppen));
        }

        public async Task HandleAsync(FocusGeaendertMessage message, CancellationToken cancellationToken)
        {
            this.log.Info($"{nameof(FocusGeaendertMessage)} in {nameof(FachlicheHilfeViewModel)} gehandelt.");

            // Matches by the input ID; if several inputs share it, the first in group order wins.
            var eingabe = this.Eingabegruppen.SelectMany(d => d.Eingaben, (d, e) => new { eingabegruppe = d, eingabe = e })
                .Where(d => d.eingabe.Eingabe.ID == message.ID)
                .Select(d => d.eingabe)
                .FirstOrDefault();

            // If no input in the current groups has the message's ID, focus is cleared to null
            // instead of keeping the previous input.
            if (eingabe != null)
                this.EingabeHatFocus = eingabe;
            else
                this.EingabeHatFocus = null;                            
        }



    }
}
