/*
 * Screen for a single input tab: it wraps an EingabeTab model, loads that tab's input groups by
 * name and reports IstInitialisiert once every group has. Initialisieren must be called after
 * construction; it sets DisplayName, starts loading, and on the UI scheduler creates one group
 * view model per loaded group through IoC, subscribing to each group's property changes. When a
 * group raises IstInitialisiert and none is left uninitialised, the tab sets and raises its own
 * IstInitialisiert, which the parent conductor waits for. HatAenderungen and CanCloseAsync both
 * come from the groups' HatAenderungen, and activation publishes the group collection in an
 * EingabeTabAktiviertMessage.
 */
using Caliburn.Micro;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using LANMEVEX.Core.Messages;
using System.Linq;

namespace LANMEVEX.Core.ViewModels.Eingabe
{
    public class EingabeTabViewModel : Screen, IEingabeTabViewModel
    {
        #region Fields

        private readonly ILog _log;
        protected readonly IEventAggregator _eventAggregator;
        private readonly IDataAccess _dataAccess;
        protected EingabeTab _tab;

        private TaskScheduler _taskScheduler;
        private IObservableCollection<IEingabegruppeViewModel> _eingabegruppen;
        private bool _istInitialisiert;

        #endregion

        #region Konstruktoren / Destruktoren

        public EingabeTabViewModel(IEventAggregator eventAggregator, IDataAccess dataAccess)
        {
            _log = LogManager.GetLog(GetType());
            _log.Info("Instanz erzeugt");
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);
            _dataAccess = dataAccess;
            // Captured here, so the instance must be created on the UI thread for both
            // continuations to run there.
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Eingabegruppen = new BindableCollection<IEingabegruppeViewModel>();
        }

        ~EingabeTabViewModel()
        {
            foreach (var eingabegruppe in Eingabegruppen)
            {
                eingabegruppe.PropertyChanged -= Eingabegruppe_PropertyChanged;
            }
            _log.Info("Instanz freigegeben");
        }

        #endregion

        #region Öffentliche Eigenschaften

        public string ID
        {
            // Reads _tab without a null check, so this may only be read after Initialisieren;
            // Titel falls back to an empty string instead.
            get { return _tab.ID; }
        }

        public string Titel
        {
            get { return _tab?.Titel ?? string.Empty; }
        }

        public IObservableCollection<IEingabegruppeViewModel> Eingabegruppen
        {
            get { return _eingabegruppen; }
            private set { _eingabegruppen = value; }
        }

        public bool IstInitialisiert
        {
            get { return _istInitialisiert; }
            // The setter does not notify; Eingabegruppe_PropertyChanged raises the change
            // explicitly after setting it.
            private set { _istInitialisiert = value; }
        }

        public virtual bool HatAenderungen
        {
            // True as soon as one group reports changes, e.g. groups with false, true, false give
            // a count of 1.
            get { return Eingabegruppen.Where(x => x.HatAenderungen).Count() > 0; }
        }

        #endregion


        #region Öffentliche Methoden

        public void Initialisieren(EingabeTab tab)
        {
            _tab = tab;
            // Tab_PropertyChanged does nothing here; it is virtual so a subclass can react to
            // model changes.
            _tab.PropertyChanged += Tab_PropertyChanged;
            _log.Info("EingabeTab wird initialisiert: " + tab.Name);
            DisplayName = tab.Name;
            // Turned back on only on success; after a failed load it stays off and no groups are
            // added.
            Eingabegruppen.IsNotifying = false;

            _dataAccess.GibAlleEingabegruppenAsync(_tab.Name)
                .ContinueWith(t =>
                {
                    // On failure no group exists, so IstInitialisiert never becomes true and the
                    // parent keeps waiting.
                    if (t.IsFaulted)
                    {
                        _log.Error(t.Exception.InnerException);
                        var err = "Fehler bei Eingabegruppen laden: " + Environment.NewLine + t.Exception.ToString();
                        _eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(err));
                    }
                    else
                    {
                        foreach (var gruppe in t.Result)
                        {
                            erzeugeEingabegruppe(gruppe);
                        }

                        Eingabegruppen.IsNotifying = true;
                        Eingabegruppen.Refresh();
                    }
                }, _taskScheduler).ContinueWith(t =>
                {
                    // This second continuation faults only if the first one threw, for example
                    // while creating a group view model.
                    if (t.IsFaulted)
                    {
                        _log.Error(t.Exception);
                        var meldung = "Fehler bei Eingabegruppen initialisieren:" + Environment.NewLine
                            + t.Exception.Message;
                        _eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(meldung));
                    }
                }, _taskScheduler);
        }

        #endregion

        #region Interface-Implementationen

        #endregion

        #region Private Methoden

        /// <summary>
        /// The handler is attached before the group starts loading so its IstInitialisiert
        /// notification is not lost.
        /// </summary>
        protected void erzeugeEingabegruppe(Eingabegruppe gruppe)
        {
            IEingabegruppeViewModel gruppevm = IoC.Get<IEingabegruppeViewModel>();
            gruppevm.PropertyChanged += Eingabegruppe_PropertyChanged;
            gruppevm.Initialisieren(gruppe);
            Eingabegruppen.Add(gruppevm);
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            _log.Info("Tab '" + DisplayName + "' mit Titel '" + Titel + " wurde aktiviert");
            // Publishes the current groups on the UI thread; activation waits for the returned
            // task.
            return _eventAggregator.PublishOnUIThreadAsync(new EingabeTabAktiviertMessage(Eingabegruppen));
        }

        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Closing is allowed only when no group has changes; unlike the parent conductor, no
            // dialog is shown here.
            var canClose = Eingabegruppen.Where(x => x.HatAenderungen).Count() > 0 == false;

            _log.Info($"{this.DisplayName} mit Titel '{Titel}' CanClose = {canClose}");
            return Task.FromResult(canClose);
        }

        private void Eingabegruppe_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IEingabegruppeViewModel.IstInitialisiert))
            {
                // A tab with no groups never gets here, since no group ever raises the
                // notification.
                if (Eingabegruppen.Where(x => x.IstInitialisiert == false).Count() == 0)
                {
                    _log.Info("'" + DisplayName + "' mit Titel '" + Titel + "': Alle Eingabegruppen wurden geladen");
                    IstInitialisiert = true;
                    NotifyOfPropertyChange(nameof(IstInitialisiert));
                }
            }
        }

        /// <summary>
        /// Empty hook for changes of the wrapped EingabeTab model.
        /// </summary>
        protected virtual void Tab_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion
    }
}
