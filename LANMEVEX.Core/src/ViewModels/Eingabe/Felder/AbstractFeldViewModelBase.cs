/*
 * Wraps one data-model Feld as an input view model and keeps its visibility in step with the
 * values of the fields it depends on. The constructor listens to the Feld's PropertyChanged. A
 * Wert change on a field that causes display exceptions is published as an
 * EingabewertGeaendertMessage. Every field that has display exceptions handles that message and
 * recomputes IstSichtbar. Hiding a field clears its Wert, which can carry the change on to further
 * dependent fields. ErzeugeFeld picks the concrete subclass from the Feldart.
 * SetzeWertAusAbfrageAsync lets subclasses fill Wert from asynchronous lookups.
 */
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public abstract class AbstractFeldViewModelBase : PropertyChangedBase
        , IFeld
        , IHandle<EingabewertGeaendertMessage>
        , IHandle<DateiGeoeffnetMessage>
    {
        #region Konstruktor

        public AbstractFeldViewModelBase(Feld eingabefeld)
        {
            // The logger is taken for the runtime type, so entries name the concrete subclass
            // rather than this base class.
            _log = LogManager.GetLog(GetType());

            _log.Info($"Erstelle {eingabefeld.Feldart}-Eingabe ({eingabefeld.Anzeigen})");

            _eventAggregator = IoC.Get<IEventAggregator>();

            _eingabefeld = eingabefeld;

            // Both backing fields start from the model. After that, IstSichtbar changes only
            // through the message handler below.
            _wert = _eingabefeld.Wert;
            _istSichtbar = _eingabefeld.Anzeigen;

            // This handler is attached for every field, whatever its rules, so Anzeigen and Wert
            // changes always reach Feld_PropertyChanged.
            _eingabefeld.PropertyChanged += Feld_PropertyChanged;

            // Immer informieren, wenn Wert geändert: Status und Sichtbarkeit

            if (_eingabefeld.Anzeigeausnahmen.Count > 0 || _eingabefeld.BewirktAnzeigeausnahme)
            {
                // Caliburn's Subscribe registers the instance for every IHandle<T> it implements.
                // A field with exceptions needs the value messages. A field that causes exceptions
                // needs DateiGeoeffnetMessage to republish its value.
                _eventAggregator.Subscribe(this);
            }
        }

        #endregion Konstruktor

        #region Eigenschaften

        public Feld Feld { get { return _eingabefeld; } }

        /// <summary>
        /// Ist das Element sichtbar
        /// </summary>
        public bool IstSichtbar
        {
            get { return _istSichtbar; }
            private set
            {
                // The guard means the notification, the event and the clearing below run only on a
                // real change. Setting the same value again is a no-op.
                if (_istSichtbar != value)
                {
                    _istSichtbar = value;
                    NotifyOfPropertyChange(() => IstSichtbar);

                    // Event auslösen
                    OnSichtbarkeitGeaendert();

                    // Hiding a field that holds a non-blank value sets Wert to null. If Feld
                    // raises PropertyChanged for Wert, Feld_PropertyChanged then publishes the
                    // null, so fields that depend on this one re-evaluate too.
                    if (_istSichtbar == false
                        && string.IsNullOrWhiteSpace(_eingabefeld.Wert) == false)
                    {
                        _eingabefeld.Wert = null;
                    }
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                // This is read from the entry assembly's simple name on every access. It is true
                // only when that name is exactly "EmbededApp".
                var bereitstellungsvariante = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;

                return bereitstellungsvariante.Equals("EmbededApp");
            }
        }

        #endregion Eigenschaften

        #region Destruktor

        /// <summary>
        /// This runs when the garbage collector finalizes the instance. It removes the Feld handler
        /// and the aggregator subscription only under the conditions checked below.
        /// </summary>
        ~AbstractFeldViewModelBase()
        {
            _log.Info("Zerstöre Eingabe");

            // Event entfernen
            if (_eingabefeld.BewirktAnzeigeausnahme)
            {
                _eingabefeld.PropertyChanged -= Feld_PropertyChanged;
            }

            // Event entfernen
            if (_eingabefeld.Anzeigeausnahmen.Count > 0)
            {
                _eventAggregator.Unsubscribe(this);
            }
        }

        #endregion Destruktor

        #region Factory

        /// <summary>
        /// The Feldart decides which view model wraps the Feld. A Feldart without a case returns
        /// null, so callers get null for it. The three hazard-potential kinds also get an
        /// IDataAccess resolved from IoC at creation.
        /// </summary>
        public static IFeld ErzeugeFeld(Feld feld)
        {
            IFeld viewModel = null;

            switch (feld.Feldart)
            {
                case Feldarten.Branchenfeld:
                    viewModel = new BranchenViewModel(feld);
                    break;

                case Feldarten.Abfallartenfeld:
                    viewModel = new AbfallartenViewModel(feld);
                    break;

                case Feldarten.Schadstoffefeld:
                    viewModel = new SchadstoffeViewModel(feld);
                    break;

                case Feldarten.Auswahlfeld:
                    viewModel = new AuswahlfeldViewModel(feld);
                    break;

                case Feldarten.Mehrfachauswahlfeld:
                    viewModel = new MehrfachauswahlfeldViewModel(feld);
                    break;

                case Feldarten.Entscheidungsfeld:
                    viewModel = new EntscheidungsfeldViewModel(feld);
                    break;

                case Feldarten.Textfeld:
                    viewModel = new TextfeldViewModel(feld);
                    break;

                case Feldarten.DatumUhrzeitFeld:
                    viewModel = new DatumUhrzeitFeldViewModel(feld);
                    break;

                case Feldarten.Branchengefaehrdungspotentialfeld:
                    viewModel = new BranchengefaehrdungspotentialViewModel(feld, IoC.Get<IDataAccess>());
                    break;

                case Feldarten.Abfallartengefaehrdungspotentialfeld:
                    viewModel = new AbfallartengefaehrdungspotentialViewModel(feld, IoC.Get<IDataAccess>());
                    break;

                case Feldarten.Schadstoffegefaehrdungspotentialfeld:
                    viewModel = new SchadstoffegefaehrdungspotentialViewModel(feld, IoC.Get<IDataAccess>());
                    break;
            }

            return viewModel;
        }

        #endregion Factory

        #region Interface-Implementierung

        #region IFeld

        public event EventHandler SichtbarkeitGeaendert;
        private void OnSichtbarkeitGeaendert()
        {
            // The null check avoids a NullReferenceException when nothing has subscribed to the
            // event.
            if (SichtbarkeitGeaendert != null)
            {
                SichtbarkeitGeaendert(this, new EventArgs());
            }
        }

        public event EventHandler StatusGeaendert;
        private void OnStatusGeaendert()
        {
            if (StatusGeaendert != null)
            {
                StatusGeaendert(this, new EventArgs());
            }
        }

        #endregion IFeld

        #region IHandle<EingabewertGeaendertMessage>

        /// <summary>
        /// First the loop finds the exception whose ID matches the sender's ID and hands it the new
        /// value through TrifftZu. The switch then reads IstWahr across all exceptions. Messages
        /// from unrelated IDs still run the switch. The method contains no await, so it finishes
        /// synchronously.
        /// </summary>
        public async Task HandleAsync(EingabewertGeaendertMessage message, CancellationToken cancellationToken)
        {
            // Sichtbarkeit?! (Anzeigeausnahme)?!
            if (_eingabefeld.Anzeigeausnahmen.Count > 0)
            {
                // Anzeigeausnahme auswerten
                foreach (var anzeigeausnahme in _eingabefeld.Anzeigeausnahmen)
                {
                    if (anzeigeausnahme.ID == message.ID)
                    {
                        if (anzeigeausnahme.TrifftZu(message.Wert))
                        {
                            // IstSichtbar is read here before the switch assigns it, so the logged
                            // value is the visibility before re-evaluation.
                            _log.Info($"Anzeigeausnahme trifft zu - Sichtbarkeit geändert auf {IstSichtbar}");
                            break;
                        }
                    }
                }

                // Under AlleRegelnMuessenZutreffen the default Anzeigen is inverted only when every
                // exception is true. Under MindestensEineRegelMussZutreffen one true exception is
                // enough. Example: with three exceptions and two of them true, the first keeps the
                // default and the second inverts it. Any other rule leaves visibility unchanged.
                switch (_eingabefeld.Anzeigeausnahmeregel)
                {
                    case Anzeigeausnahmeregeln.AlleRegelnMuessenZutreffen:
                        // Oder...
                        if (_eingabefeld.Anzeigeausnahmen.Count
                            == _eingabefeld.Anzeigeausnahmen.Where(e => e.IstWahr).Count())
                        {
                            // Alle ok
                            // Anzeigen: negieren
                            IstSichtbar = (_eingabefeld.Anzeigen == false);
                            _log.Info($"Anzeigeausnahmeregel ist 'Oder' - Sichtbarkeit am Ende bleibt: {IstSichtbar}");
                        }
                        else
                        {
                            // Nicht alle ok
                            IstSichtbar = _eingabefeld.Anzeigen;
                        }
                        break;

                    case Anzeigeausnahmeregeln.MindestensEineRegelMussZutreffen:
                        // Und...
                        if (_eingabefeld.Anzeigeausnahmen.Count(e => e.IstWahr) > 0)
                        {
                            // Mindestens 1 ok
                            // Anzeigen: negieren
                            IstSichtbar = (_eingabefeld.Anzeigen == false);
                            _log.Info($"Anzeigeausnahmeregel ist 'Und' - Sichtbarkeit am Ende bleibt: {IstSichtbar}");
                        }
                        else
                        {
                            // Alle nicht ok
                            IstSichtbar = _eingabefeld.Anzeigen;
                        }
                        break;
                }
            }
        }

        #endregion IHandle<EingabewertGeaendertMessage>

        #region IHandle<DateiGeoeffnetMessage>

        /// <summary>
        /// After a file is opened, a field that others depend on republishes its current value.
        /// Those fields then recompute their visibility from the loaded data. The returned task is
        /// stored, not awaited.
        /// </summary>
        public async Task HandleAsync(DateiGeoeffnetMessage message, CancellationToken cancellationToken)
        {
            if (_eingabefeld.BewirktAnzeigeausnahme)
            {
                var aufruf = _eventAggregator.PublishOnUIThreadAsync(new EingabewertGeaendertMessage(_eingabefeld.ID, _eingabefeld.Wert));
            }
        }

        #endregion IHandle<DateiGeoeffnetMessage>

        #endregion Interface-Implementierung

        #region Member

        /// <summary>
        /// Sets Wert to the result of a lookup. Only the newest lookup's result is kept, even when
        /// an older lookup ends later.
        /// </summary>
        protected async Task SetzeWertAusAbfrageAsync(Task<string> abfrage)
        {
            // Each call takes a new number. Example: lookup A gets 1 and lookup B gets 2. If A
            // finishes after B, then 1 != 2, so A's result is dropped and B's value stays.
            var anfrage = ++_letzteAnfrage;
            var wert = await abfrage;
            if (anfrage == _letzteAnfrage)
            {
                Feld.Wert = wert;
            }
        }

        #region Private-Methoden

        private void Feld_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // nameof yields the plain member name "Anzeigen", so this matches the property
                // name Feld raises.
                case nameof(_eingabefeld.Anzeigen):
                    OnStatusGeaendert();
                    break;

                case nameof(_eingabefeld.Wert):
                    // Nachricht senden: Bei Abhängigkeitsfeldern
                    if (_eingabefeld.BewirktAnzeigeausnahme)
                    {
                        _log.Info($"Wert in {_eingabefeld.ID} geändert auf {_eingabefeld.Wert}");
                        // Only fields flagged as causing display exceptions broadcast their value.
                        // Other fields' Wert changes stay local.
                        _eventAggregator.PublishOnUIThreadAsync(new EingabewertGeaendertMessage(_eingabefeld.ID, _eingabefeld.Wert));
                    }
                    break;
            }
        }

        #endregion Private-Methoden

        /// <summary>
        /// These are protected so subclasses can log through the same type-specific logger and
        /// subscribe to their own messages.
        /// </summary>
        protected readonly ILog _log;
        protected readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Zähler der Abfragen von SetzeWertAusAbfrageAsync
        /// </summary>
        private int _letzteAnfrage;

        /// <summary>
        /// Eingabefeld
        /// </summary>
        private Feld _eingabefeld;

        /// <summary>
        /// Wert der Eingabe
        /// </summary>
        private string _wert;

        /// <summary>
        /// Ist das Feld sichtbar?
        /// </summary>
        private bool _istSichtbar;

        #endregion Member
    }
}
