/*
 * Drives the status bar text from file messages on the event aggregator. Opening or saving a file
 * shows its path and name, its template version and when it was last saved. Closing resets the
 * text to the current default and clears the other two. A new default text can be set at run time
 * without overwriting a file path that is currently shown, and the finalizer unsubscribes from the
 * aggregator.
 */
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.ViewModels.Eingabe;
using LANMEVEX.DAL;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LANMEVEX.Core.ViewModels
{
    public class StatusbarViewModel : Screen,
        IHandle<DateiGeoeffnetMessage>, IHandle<DateiGeschlossenMessage>, IHandle<DateiGespeichertMessage>
    {
        private readonly ILog log;
        private readonly IEventAggregator eventAggregator;

        private string _standardStatusText = "Bereit";
        private string _statusText;
        private string _vorlagenversion;
        private string _gespeichertAm;

        public StatusbarViewModel(IEventAggregator eventAggregator)
        {
            this.log = LogManager.GetLog(GetType());
            this.log.Info($"Initialisierung {nameof(StatusbarViewModel)}.");

            this.eventAggregator = eventAggregator;
            this.eventAggregator.Subscribe(this);

            this.StatusText = _standardStatusText;
        }

        /// <summary>
        /// Write-only; the new default is shown at once only if the status bar currently shows the
        /// old default. Example: with StatusText "Bereit", setting another default shows it
        /// immediately; while a file path is shown, the path stays and the new default appears on
        /// the next close.
        /// </summary>
        public string StandardStatusText
        {
            set
            {
                if (_standardStatusText != value)
                {
                    // Must be compared before _standardStatusText is overwritten, since afterwards
                    // the old default is no longer known.
                    var setStandardText = StatusText == _standardStatusText;
                    _standardStatusText = value;
                    if (setStandardText)
                        StatusText = _standardStatusText;
                }
            }
        }

        public string StatusText
        {
            get { return _statusText; }
            private set {

                if (_statusText != value)
                {
                    _statusText = value;
                    NotifyOfPropertyChange(nameof(StatusText));
                }
            }
        }

        public string Vorlagenversion
        {
            get { return _vorlagenversion; }

            set {

                if (_vorlagenversion != value)
                {
                    _vorlagenversion = value;
                    NotifyOfPropertyChange(nameof(Vorlagenversion));
                }
            }
        }

        public string GespeichertAm
        {
            get { return _gespeichertAm; }

            set
            {

                if (_gespeichertAm != value)
                {
                    _gespeichertAm = value;
                    NotifyOfPropertyChange(nameof(GespeichertAm));
                }
            }
        }


        ~StatusbarViewModel()
        {
            eventAggregator.Unsubscribe(this);
        }

        #region IHandle
        
        public async Task HandleAsync(DateiGeoeffnetMessage message, CancellationToken cancellationToken)
        {         
            // Joins the directory and the file name with a backslash.
            StatusText = $"{message.Datei.Pfad}\\{message.Datei.Name}";

            // A blank template version leaves the previous Vorlagenversion text in place rather
            // than clearing it.
            if (!string.IsNullOrWhiteSpace(message.Datei.Vorlagenversion))
                Vorlagenversion = $"Vorlagenversion: {message.Datei.Vorlagenversion}";

            // "G" is the general date and long time pattern of the current culture; a file without
            // a save time shows NIEMALS.
            if (message.Datei.GespeichertAm != null)
                GespeichertAm = $"Letzte Sicherung: {message.Datei.GespeichertAm.Value.ToString("G")}";
            else
                GespeichertAm = "Letzte Sicherung: NIEMALS";
        }

        public async Task HandleAsync(DateiGeschlossenMessage message, CancellationToken cancellationToken)
        {
            StatusText = _standardStatusText;
            Vorlagenversion = null;
            GespeichertAm = null;
        }

        /// <summary>
        /// Handles a save exactly like an open, so the shown save time is refreshed from the saved
        /// file.
        /// </summary>
        public async Task HandleAsync(DateiGespeichertMessage message, CancellationToken cancellationToken)
        {
            StatusText = $"{message.Datei.Pfad}\\{message.Datei.Name}";

            if (!string.IsNullOrWhiteSpace(message.Datei.Vorlagenversion))
                Vorlagenversion = $"Vorlagenversion: {message.Datei.Vorlagenversion}";

            if (message.Datei.GespeichertAm != null)
                GespeichertAm = $"Letzte Sicherung: {message.Datei.GespeichertAm.Value.ToString("G")}";
            else
                GespeichertAm = "Letzte Sicherung: NIEMALS";
        }

        #endregion IHandle
    }

}
