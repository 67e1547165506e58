/*
 * View model for one input. Initialisieren stores the input model and loads its fields, blocking
 * until the field query has finished. It creates a view model for each field and hooks the field's
 * value and visibility events. A change to a field's Wert or to the input's Bemerkungen sets the
 * change flag and publishes BewertungGeaendertMessage, and a DateiGespeichertMessage clears the
 * flag. The computed properties read Felder on every access, so the handlers raise notifications
 * for them. Calling Initialisieren a second time adds the fields and handlers again.
 */
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.ViewModels.Eingabe.Felder;
using LANMEVEX.DAL;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LANMEVEX.Core.ViewModels.Eingabe
{
    /// <summary>
    /// View model for one input and its fields. It loads the fields in Initialisieren, so a group
    /// that has created its inputs holds every field, and reports each value change as a changed
    /// assessment.
    /// </summary>
    public class EingabeViewModel : Screen, IEingabeViewModel, IHandle<DateiGespeichertMessage>
    {
        #region Fields

        private readonly ILog _log;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDataAccess _dataAccess;
        /// <summary>
        /// Stays null until Initialisieren runs.
        /// </summary>
        private DAL.Models.Eingabe _eingabe;
        /// <summary>
        /// MeldeAenderung sets it, and HandleAsync clears it when a save message arrives.
        /// </summary>
        private bool _hatAenderungen;

        #endregion

        #region Konstruktoren / Destruktoren

        public EingabeViewModel(IEventAggregator eventAggregator, IDataAccess dataAccess)
        {
            _log = LogManager.GetLog(GetType());
            _eventAggregator = eventAggregator;
            // Subscribes at construction, so save messages arrive even before Initialisieren.
            _eventAggregator.Subscribe(this);
            _dataAccess = dataAccess;
            Felder = new BindableCollection<IFeld>();
        }

        #endregion

        #region Öffentliche Eigenschaften

        public DAL.Models.Eingabe Eingabe
        {
            get { return _eingabe; }
        }

        public IObservableCollection<IFeld> Felder { get; private set; }

        /// <summary>
        /// Visible while at least one of its fields is visible.
        /// </summary>
        public bool IstSichtbar
        {
            // With no fields, Any returns false, so an input without fields is hidden.
            get { return Felder.Any(f => f.IstSichtbar); }
        }

        /// <summary>
        /// True while a field's visibility differs from its default.
        /// </summary>
        public bool IstSichtbarkeitGeaendert
        {
            get { return Felder.Any(f => f.IstSichtbar != f.Feld.Anzeigen); }
        }

        public bool IstPflicht
        {
            get { return Felder.Any(f => f.Feld.IstPflicht); }
        }

        /// <summary>
        /// Every visible field holds a value.
        /// </summary>
        public bool IstVollstaendigAusgefuellt
        {
            // All over an empty sequence is true, so an input whose fields are all hidden counts
            // as complete.
            get { return Felder.Where(f => f.IstSichtbar).All(f => !string.IsNullOrWhiteSpace(f.Feld.Wert)); }
        }

        public bool EnthaeltEingaben
        {
            get { return Felder.Any(f => !string.IsNullOrWhiteSpace(f.Feld.Wert)); }
        }

        /// <summary>
        /// A field or the remark changed since loading or the last save.
        /// </summary>
        public bool HatAenderungen
        {
            get { return _hatAenderungen; }
        }

        #endregion

        #region Öffentliche Methoden

        public void Initialisieren(DAL.Models.Eingabe eingabe)
        {
            _eingabe = eingabe;
            _eingabe.PropertyChanged += Eingabe_PropertyChanged;
            DisplayName = eingabe.Beschriftung;

            // Result blocks until the fields are loaded; a failure in the query comes out wrapped
            // in an AggregateException.
            foreach (var feld in _dataAccess.GibAlleFelderAsync(eingabe.ID).Result)
            {
                IFeld feldViewModel = AbstractFeldViewModelBase.ErzeugeFeld(feld);
                // Kinds without a view model are skipped.
                if (feldViewModel == null)
                {
                    continue;
                }

                // Value changes of hidden fields are also hooked, so they mark changes too.
                feld.PropertyChanged += Feld_PropertyChanged;
                feldViewModel.SichtbarkeitGeaendert += Feld_SichtbarkeitGeaendert;
                Felder.Add(feldViewModel);
            }

            _log.Info($"Eingabe '{eingabe.Beschriftung}' mit {Felder.Count} Feldern initialisiert");
        }

        #endregion

        #region Interface-Implementationen

        public async Task HandleAsync(DateiGespeichertMessage message, CancellationToken cancellationToken)
        {
            // Any save message clears the flag; the content of the message is not read.
            _hatAenderungen = false;
        }

        #endregion

        #region Private Methoden

        private void Feld_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Wert counts; changes to other Feld properties, such as Anzeigen, are ignored
            // here.
            if (e.PropertyName == nameof(DAL.Models.Feld.Wert))
            {
                MeldeAenderung();
                NotifyOfPropertyChange(nameof(IstVollstaendigAusgefuellt));
                NotifyOfPropertyChange(nameof(EnthaeltEingaben));
            }
        }

        private void Eingabe_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DAL.Models.Eingabe.Bemerkungen))
            {
                MeldeAenderung();
            }
        }

        private void MeldeAenderung()
        {
            _hatAenderungen = true;
            // Publishes on every change, not only on the first one since the last save.
            _eventAggregator.PublishOnUIThreadAsync(new BewertungGeaendertMessage());
        }

        private void Feld_SichtbarkeitGeaendert(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(nameof(IstSichtbar));
            NotifyOfPropertyChange(nameof(IstSichtbarkeitGeaendert));
            // EnthaeltEingaben does not depend on visibility, so it is not raised here.
            NotifyOfPropertyChange(nameof(IstVollstaendigAusgefuellt));
        }

        #endregion
    }
}
