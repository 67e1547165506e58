/*
 * Abstract conductor that loads the input tabs of an opened file, holds them as its child screens
 * and decides whether it may be closed. Once the view is ready, it fetches all tab models from
 * data access and, on the UI scheduler, creates one tab view model per model through IoC while
 * watching each tab's property changes. When no tab is left with IstInitialisiert false, it clears
 * DateiWirdGeladen, re-raises ExportAktiv and publishes a DateiGeoeffnetMessage for the current
 * file. Closing goes ahead at once only when no tab has changes and the reference-list flag is
 * false; otherwise a confirmation either saves through the derived SpeichernAsync or closes
 * without saving.
 */
using Caliburn.Micro;
using System.Threading;
using System.Threading.Tasks;
using LANMEVEX.DAL;
using System.Collections.ObjectModel;
using System;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.Services;
using System.Linq;
using LANMEVEX.DAL.Models;
using System.ComponentModel;
using LANMEVEX.Core.Klassen;

namespace LANMEVEX.Core.ViewModels.Eingabe
{
    public abstract partial class DateneingabeViewModel : Conductor<IScreen>.Collection.OneActive
    {
        #region Fields

        protected readonly ILog _log;
        protected readonly IWindowManager _windowManager;
        protected readonly IEventAggregator _eventAggregator;
        protected readonly IDataAccess _dataAccess;
        protected readonly ISaveFileDialogService _saveFileDialog;
        /// <summary>
        /// Captured in the constructor so the OnViewReady continuation changes Items on the UI
        /// thread.
        /// </summary>
        protected TaskScheduler _uiContext;
        /// <summary>
        /// CanCloseAsync treats this as an unsaved change alongside tab changes; this class never
        /// sets it.
        /// </summary>
        protected bool _referenzlistenWurdenGeaendert;

        private bool _dateiWirdGeladen;
        private bool _exportAktiv;

        #endregion

        #region Konstruktoren / Destruktoren

        public DateneingabeViewModel(IWindowManager windowManager, IEventAggregator eventAggregator, IDataAccess dataAccess
            , ISaveFileDialogService saveFileDialog)
        {
            _log = LogManager.GetLog(GetType());
            _log.Info("Instanz erzeugt");

            _windowManager = windowManager;
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);
            _dataAccess = dataAccess;
            // FromCurrentSynchronizationContext throws InvalidOperationException when the thread
            // has no synchronization context, so the instance must be created on the UI thread.
            _uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            _saveFileDialog = saveFileDialog;

            // Stays true until every tab reports IstInitialisiert (see Tab_PropertyChanged) or the
            // tabs fail to load.
            DateiWirdGeladen = true;
            // Activates this conductor right away; the returned task is not awaited.
            ScreenExtensions.TryActivateAsync(this);
        }

        ~DateneingabeViewModel()
        {
            _eventAggregator.Unsubscribe(this);
            foreach (var tab in Items)
            {
                tab.PropertyChanged -= Tab_PropertyChanged;
            }
            _log.Info("Instanz freigegeben");
        }

        #endregion

        #region Öffentliche Eigenschaften

        public bool DateiWirdGeladen
        {
            get { return _dateiWirdGeladen; }
            // Raises the notification on every assignment, even when the value is unchanged.
            private set
            {
                _dateiWirdGeladen = value;
                NotifyOfPropertyChange(nameof(DateiWirdGeladen));
            }
        }

        public bool ExportAktiv
        {
            get { return _exportAktiv; }
            // Only a real change notifies here, so Tab_PropertyChanged raises ExportAktiv
            // separately to make bindings read it again after loading.
            set
            {
                if (_exportAktiv != value)
                {
                    _exportAktiv = value;
                    NotifyOfPropertyChange(nameof(ExportAktiv));
                }
            }
        }

        #endregion


        #region Öffentliche Methoden

        /// <summary>
        /// Speichert die Änderungen; liefert, ob das gelungen ist.
        /// </summary>
        public abstract Task<bool> SpeichernAsync();

        #endregion

        #region Interface-Implementationen

        #endregion

        #region Private Methoden

        protected override void OnViewReady(object view)
        {
            _log.Info("Initialisieren der Tabs");
            // Suppresses a collection notification per added tab; the single Refresh after the
            // loop updates the view once.
            Items.IsNotifying = false;
            _dataAccess.GibAlleTabsAsync()
                .ContinueWith(a =>
                    {
                        if (a.IsFaulted)
                        {
                            // A failed load is reported and ends the loading state without tabs.
                            _log.Error(a.Exception.InnerException);
                            var err = "Fehler bei Tabs laden: " + Environment.NewLine + a.Exception.InnerException.Message;
                            _eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(err));
                            Items.IsNotifying = true;
                            DateiWirdGeladen = false;
                            return;
                        }
                        // If the result is empty, no tab ever reports IstInitialisiert, so
                        // DateiWirdGeladen stays true.
                        foreach (var model in a.Result)
                        {
                            IEingabeTabViewModel vm = IoC.Get<IEingabeTabViewModel>();
                            // The handler is attached before Initialisieren starts loading, so the
                            // tab's IstInitialisiert notification cannot be missed.
                            vm.PropertyChanged += Tab_PropertyChanged;
                            vm.Initialisieren(model);
                            Items.Add(vm);
                        }

                        Items.IsNotifying = true;
                        Items.Refresh();
                    }, _uiContext);
        }

        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The result is completed later from a dialog callback, which is why a
            // TaskCompletionSource is returned instead of a finished task.
            var ergebnis = new TaskCompletionSource<bool>();
            Action<bool> callback = ergebnis.SetResult;
            var canClose = false;

            // allgemeine Daten
            canClose = Items.Where(d => (d as IEingabeTabViewModel).HatAenderungen).Count() > 0 == false
                && _referenzlistenWurdenGeaendert == false;

            _log.Info($"{System.Reflection.MethodInfo.GetCurrentMethod().Name}: canClose = {canClose}");

            if (!canClose)
            {
                _windowManager.Confirm("Änderungen speichern?", $"Datei wurde geändert.{Environment.NewLine}Änderungen speichern?",
                    async () =>
                    {
                        _log.Info("Änderungen werden gespeichert");
                        // The close result equals the save result, so a failed save keeps the
                        // screen open.
                        callback(await SpeichernAsync());
                    },
                    () =>
                    {
                        // Closes without saving; the changes are discarded.
                        callback(true);
                    });
            }
            else
                callback(canClose);
            return ergebnis.Task;
        }

        private void Tab_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for every tab and repeats the check over all Items, so only the last tab to
            // finish triggers the block.
            if (e.PropertyName == nameof(IEingabeTabViewModel.IstInitialisiert))
            {
                if (Items.Where(tab => (tab as IEingabeTabViewModel).IstInitialisiert == false).Count() == 0)
                {
                    _log.Info("Alle Tabs geladen");
                    DateiWirdGeladen = false;
                    NotifyOfPropertyChange(nameof(ExportAktiv));
                    // Sent once loading is finished, carrying the file currently held by data
                    // access.
                    _eventAggregator.PublishOnUIThreadAsync(new DateiGeoeffnetMessage(_dataAccess.Datei));
                }
            }
        }

        #endregion
    }
}
