/*
 * Screen for one input group: it wraps an Eingabegruppe model, loads that group's inputs by name,
 * creates one input view model per item through IoC, and then marks itself initialised.
 * Initialisieren is virtual and is called after construction; the load result is handled in a
 * first continuation, and a second continuation on the UI scheduler turns collection notifications
 * back on, sets IstInitialisiert and raises it for the parent tab. HatAenderungen is true when any
 * input has changes, and NameAnzeigen falls back to false while no group is set.
 */
using Caliburn.Micro;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;
using System;
using System.Threading.Tasks;
using System.Linq;
using LANMEVEX.Core.Messages;
using System.ComponentModel;

namespace LANMEVEX.Core.ViewModels.Eingabe
{
    public class EingabegruppeViewModel : Screen, IEingabegruppeViewModel
    {
        #region Fields

        protected readonly ILog _log;
        protected readonly IEventAggregator _eventAggregator;
        private readonly IDataAccess _dataAccess;
        protected Eingabegruppe _gruppe;

        private TaskScheduler _taskScheduler;
        private IObservableCollection<IEingabeViewModel> _eingaben;
        private bool _istInitialisiert;

        #endregion

        #region Konstruktoren / Destruktoren

        public EingabegruppeViewModel(IEventAggregator eventAggregator, IDataAccess dataAccess)
        {
            _log = LogManager.GetLog(GetType());
            _log.Info("Instanz erzeugt");
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);
            _dataAccess = dataAccess;
            // Used only by the second continuation in Initialisieren; creating the instance on a
            // thread without a synchronization context throws InvalidOperationException.
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Eingaben = new BindableCollection<IEingabeViewModel>();
        }

        #endregion

        #region Öffentliche Eigenschaften

        public Eingabegruppe Gruppe
        {
            get { return _gruppe; }
        }

        public bool NameAnzeigen
        {
            // False until Initialisieren has set the group.
            get { return _gruppe?.NameAnzeigen ?? false; }
        }

        public IObservableCollection<IEingabeViewModel> Eingaben
        {
            get { return _eingaben; }
            private set { _eingaben = value; }
        }

        public bool IstInitialisiert
        {
            get { return _istInitialisiert; }
            // The setter does not notify; Initialisieren raises the change itself. Subclasses may
            // set it as well.
            protected set { _istInitialisiert = value; }
        }

        public virtual bool HatAenderungen
        {
            // Example: three inputs where only one has changes give a count of 1, so the group
            // reports changes.
            get { return Eingaben.Where(x => x.HatAenderungen).Count() > 0; }
        }

        #endregion


        #region Öffentliche Methoden

        public virtual void Initialisieren(Eingabegruppe gruppe)
        {
            _gruppe = gruppe;
            _gruppe.PropertyChanged += Gruppe_PropertyChanged;
            _log.Info("Eingabegruppe wird initialisiert: " + _gruppe.Name);
            DisplayName = _gruppe.Name;
            // Suppresses a notification per added input; the second continuation refreshes the
            // view once.
            Eingaben.IsNotifying = false;

            _dataAccess.GibAlleEingabenAsync(_gruppe.Name)
                .ContinueWith(t =>
                {
                    // A failed load is handled here without throwing, so the second continuation
                    // still takes its success branch and the group ends up initialised with no
                    // inputs.
                    if (t.IsFaulted)
                    {
                        _log.Error(t.Exception.InnerException);
                        var err = "Fehler bei Eingabe laden:" + Environment.NewLine + t.Exception.InnerException.Message;
                        _eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(err));
                    }
                    else
                    {
                        foreach (var eingabe in t.Result)
                        {
                            erzeugeEingabe(eingabe);
                        }
                    }
                }).ContinueWith(t =>
                {
                    // Faults only when the first continuation itself threw, for example while
                    // creating an input view model; then IstInitialisiert stays false.
                    if (t.IsFaulted)
                    {
                        _log.Error(t.Exception);
                        var meldung = "Fehler bei Eingabe laden:" + Environment.NewLine
                            + t.Exception.Message;
                        _eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(meldung));
                    }
                    else
                    {
                        Eingaben.IsNotifying = true;
                        Eingaben.Refresh();
                        IstInitialisiert = true;
                        _log.Info($"Alle Eingaben der Eingabegruppe '{_gruppe.Name}' wurden von der Datenbank geladen");
                        NotifyOfPropertyChange(nameof(IstInitialisiert));
                    }
                }, _taskScheduler);
        }

        #endregion

        #region Interface-Implementationen

        #endregion

        #region Private Methoden

        protected void erzeugeEingabe(DAL.Models.Eingabe eingabe)
        {
            // Input view models are not subscribed to; HatAenderungen queries them each time it is
            // read.
            IEingabeViewModel eingabevm = IoC.Get<IEingabeViewModel>();
            eingabevm.Initialisieren(eingabe);
            Eingaben.Add(eingabevm);
        }

        /// <summary>
        /// Empty hook for changes of the wrapped Eingabegruppe model.
        /// </summary>
        protected virtual void Gruppe_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion
    }
}
