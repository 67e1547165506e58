using Caliburn.Micro;
using LANMEVEX.Client.Models;
using LANMEVEX.Client.ViewModels.Eingabe;
using LANMEVEX.Core;
using LANMEVEX.Core.Klassen;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.Services;
using LANMEVEX.Core.ViewModels;
using LANMEVEX.DAL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace LANMEVEX.Client.ViewModels {
    /// <summary>
    /// Logik zum Anzeigen der Ansicht des Grundgerüsts der gesamten Anwendung
    /// (View-Shell).
    /// </summary>
    public partial class ShellViewModel : Screen,
        IHandle<DateiGeoeffnetMessage>,
        IHandle<DateiGeschlossenMessage>,
        IHandle<BewertungGeaendertMessage>,
        IHandle<DateiGespeichertMessage>,
        IHandle<FehlerMessage> {
        #region interne Felder

        private readonly ILog _log;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWindowManager _windowManager;
        private readonly IDataAccess _dataAccess;
        private readonly ISaveFileDialogService _saveFileDialog;
        private readonly IOpenFileDialogService _openFileDialog;
        private readonly IProgrammInfo _settings;
        private static String _deviceId;

        private readonly string tempPath;

        private bool _dateiGeoeffnet;

        #endregion interne Felder

        #region Konstruktoren

        /// <summary>
        /// Erzeugt eine neue Instanz der
        /// <see cref="ShellViewModel"/>-Klasse.
        /// </summary>
        /// <param name="eventAggregator">
        /// Der Ereignis-Aggregator, der als
        /// Sammelstelle für die Versendung und das Abonnieren von Ereignissen
        /// dient (Mediator).
        /// </param>
        /// <param name="windowManager">
        /// Der Fenster-Manager, der die Anzeige
        /// der Fenster organisiert.
        /// </param>
        /// <param name="dataAccess">
        /// Die Klasse stellt die Verbindung zur
        /// Datenbank her.
        /// </param>
        public ShellViewModel(
            IEventAggregator eventAggregator,
            IWindowManager windowManager,
            IDataAccess dataAccess) {
            _log = LogManager.GetLog(GetType());
            _log.Info($"Erzeuge Instanz der {nameof(ShellViewModel)}-Klasse");

            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);

            _windowManager = windowManager;

            _saveFileDialog = IoC.Get<ISaveFileDialogService>();
            _saveFileDialog.Title = Strings.Speichern;
            _saveFileDialog.DefaultExt = EXTENSION_LANMEVEX;
            _saveFileDialog.Filter = LANMEVEX_FILTER;

            _openFileDialog = IoC.Get<IOpenFileDialogService>();
            _openFileDialog.Title = Strings.Oeffnen;
            _openFileDialog.DefaultExt = EXTENSION_LANMEVEX;
            _openFileDialog.Filter = LANMEVEX_FILTER;

            _dataAccess = dataAccess;

            tempPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\LANMEVEX";

            _settings = IoC.Get<IProgrammInfo>();

            DisplayName = Strings.LanmevexKnuspeln;

            FachlicheHilfe = IoC.Get<IFachlicheHilfeViewModel>();
            Statusbar = IoC.Get<StatusbarViewModel>();
        }

        #endregion Konstruktoren

        #region Properties

        /// <summary>
        /// Die Eingabe des Hauptfensters.
        /// </summary>
        /// <remarks>
        /// Wird auf <c>null</c> gesetzt, wenn das Eingabefenster geschlossen
        /// wird.
        /// </remarks>
        public object Eingabe { get; private set; }

        /// <summary>
        /// Eine Klasse, die den rechten Bereich verwaltet, indem die fachlichen
        /// Hilfen angezeigt werden.
        /// </summary>
        public IFachlicheHilfeViewModel FachlicheHilfe { get; private set; }

        /// <summary>
        /// Eine Klasse, die den Statusbalken verwaltet.
        /// </summary>
        public StatusbarViewModel Statusbar { get; private set; }

        /// <summary>
        /// Bestimmt die Aktivierung des Untermenüs Datei | Speichern.
        /// </summary>
        public bool KannSpeichern => DateiGeoeffnet;

        /// <summary>
        /// Bestimmt die Aktivierung des Untermenüs Datei | PDF exportieren.
        /// </summary>
        public bool KannPdfExport => DateiGeoeffnet;

        /// <summary>
        /// Bestimmt die Aktivierung des Untermenüs Datei | Schließen.
        /// </summary>
        public bool KannSchliessen => DateiGeoeffnet;

        /// <summary>
        /// Bestimmt die Aktivierung des Menüs "Fachliche Hilfe".
        /// </summary>
        public bool KannFachlicheHilfeOeffnen => DateiGeoeffnet;

        #endregion Properties

        #region öffentliche Methoden

        /// <summary>
        /// Gibt an, ob aktuell eine Datei geöffnet ist.
        /// </summary>
        public bool DateiGeoeffnet {
            get {
                return _dateiGeoeffnet;
            }
            set {
                // Only a real change raises notifications, so repeated open or close messages do
                // not refresh the four menu states again.
                if (_dateiGeoeffnet != value) {
                    _dateiGeoeffnet = value;
                    NotifyOfPropertyChange(() => KannSpeichern);
                    NotifyOfPropertyChange(() => KannPdfExport);
                    NotifyOfPropertyChange(() => KannSchliessen);
                    NotifyOfPropertyChange(() => KannFachlicheHilfeOeffnen);
                }
            }
        }

        /// <summary>
        /// Neue Datei anlegen.
        /// </summary>
        /// <remarks>
        /// Wird im Menü Neu angezeigt. Es wird nach dem Dateiname gefragt,
        /// unter dem Datei gespeichert werden soll.
        /// </remarks>
        public async void Neu() {
            _log.Info($"{nameof(Neu)}()");

            // InputViewModel löschen, aber bestätigen lassen
            if (Eingabe is DateneingabeViewModel) {
                BeiNeu(await (Eingabe as DateneingabeViewModel).CanCloseAsync());
                // An input that refuses to close stays open, and no new file is created.
                if (Eingabe != null) {
                    return;
                }
            }

            bool? result = _saveFileDialog.ShowDialog();
            if (result.HasValue) {
                if (result.Value) {
                    // Only templates matching FILTER_TEMP in the per-user LANMEVEX folder under
                    // LocalApplicationData count; OnViewLoaded fills that folder from the
                    // installation's templates folder when it holds none, so an empty result here
                    // means it was emptied after startup.
                    string[] dateien = Directory.GetFiles(tempPath, FILTER_TEMP);
                    if (dateien.Count() == 0) {
                        _windowManager.Alert(Strings.SchwererFehler,
                            $"Datei nicht unter {tempPath} gefunden." + Environment.NewLine +
                            " Datei DummyTemp.xml kann nicht kopiert werden." + Environment.NewLine +
                            "Programm beenden!");
                        _log.Error(new Exception($"Datei nicht unter {tempPath} gefunden." + " Datei DummyTemp.xml kann nicht kopiert werden."));
                        return;
                    } else {
                        // The last entry of the unsorted Directory.GetFiles result is taken as the
                        // template, e.g. with three matches dateien[2]. The copy goes to the name
                        // chosen in the save dialog, and OVERWRITE decides whether an existing
                        // file there is replaced.
                        File.Copy(dateien[dateien.Count() - 1], _saveFileDialog.FileName, OVERWRITE);
                        _log.Info($"{_saveFileDialog.FileName} wurde angelegt als Kopie von {Path.GetFileName(dateien[dateien.Count() - 1])}");
                        // The new copy is opened through the same path as a user-chosen file, so
                        // the DUMMY name check and DateiOeffnen apply to it as well.
                        Oeffnen(_saveFileDialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Bestehende Datei öffnen.
        /// </summary>
        /// <remarks>
        /// Es wird nach dem Dateiname der Datei gefragt, die geöffnet werden
        /// soll.
        /// </remarks>
        public async void Oeffnen() {
            _log.Info($"{nameof(Oeffnen)}(), STRG+O");

            // InputViewModel löschen, aber bestätigen lassen
            if (Eingabe is DateneingabeViewModel) {
                BeiOeffnen(await (Eingabe as DateneingabeViewModel).CanCloseAsync());
                // An input that refuses to close stays open, and no other file is opened.
                if (Eingabe != null) {
                    return;
                }
            }

            bool? result = _openFileDialog.ShowDialog();
            if (result.HasValue) {
                if (result.Value) {
                    Oeffnen(_openFileDialog.FileName);
                }
            }
        }

        private void Oeffnen(String fileName) {
            _log.Info($"{nameof(Oeffnen)}({fileName})");

            // falsche Datei angeklickt?
            if (Path.GetFileName(fileName).StartsWith(DUMMY) && fileName.EndsWith(DOT_LANMEVEX)) {
                String fehler = $"Es wurde versehentlich eine Muster-Datei ({fileName}) angeklickt." + Environment.NewLine +
                    "Solche Template-Dateien sind in %appdata%\\Microsoft\\Windows\\Recent nach Dateiname sortiert" + Environment.NewLine +
                    "und STRG+O bewirkt den Anzeigedialog, wo man den Benutzer nach Muster-Dateien und Eigenen Dokumenten\\LANMEVEX*.lanmevex schauen lässt.";
                _log.Warn(fehler);
                _windowManager.Alert(Strings.Hinweis, fehler);
                return;
            }

            // Eingabe is only replaced when the data access layer reports success; on failure the
            // previous Eingabe stays and its last error text is shown.
            if (_dataAccess.DateiOeffnen(fileName)) {
                // The window title and DateiGeoeffnet are not set here but in
                // Handle(DateiGeoeffnetMessage).
                Eingabe = IoC.Get<DateneingabeViewModel>();
                NotifyOfPropertyChange(() => Eingabe);
            } else {
                _windowManager.Alert(Strings.Hinweis, _dataAccess.LetzterFehler);
            }
        }

        /// <summary>
        /// Geänderte Datei speichern.
        /// </summary>
        public async void Speichern() {
            _log.Info($"{nameof(Speichern)}()");

            if (Eingabe is DateneingabeViewModel) {
                // async void, because Caliburn.Micro calls this as a menu action; the menu call
                // returns before saving finishes.
                await (Eingabe as DateneingabeViewModel).SpeichernAsync();
            }
        }

        /// <summary>
        /// PDF exportieren.
        /// </summary>
        /// <remarks>
        /// Wird im Menü Datei angezeigt.
        /// </remarks>
        public void PdfExport() {
            _log.Info($"{nameof(PdfExport)}()");
            if (Eingabe is DateneingabeViewModel) {
                (Eingabe as DateneingabeViewModel).PdfExport();
            }
        }

        /// <summary>
        /// Geänderte Datei schließen.
        /// </summary>
        /// <remarks>
        /// Wird im Menü Datei angezeigt.
        /// </remarks>
        public async void Schliessen() {
            _log.Info($"{nameof(Schliessen)}()");

            if (Eingabe is DateneingabeViewModel) {
                BeiSchliessen(await (Eingabe as DateneingabeViewModel).CanCloseAsync());
            }
        }

        /// <summary>
        /// Anwendung schließen.
        /// </summary>
        /// <remarks>
        /// Wird im Menü Datei angezeigt.
        /// </remarks>
        public void Beenden() {
            _log.Info($"{nameof(Beenden)}()");
            TryCloseAsync();
        }

        /// <summary>
        /// Benutzerhandbuch im gewohnten Viewer öffnen.
        /// </summary>
        /// <remarks>
        /// Wird im Menü Datei angezeigt.
        /// </remarks>
        public void BenutzerhandbuchOeffnen() {
            _log.Info($"{nameof(BenutzerhandbuchOeffnen)}()");

            // Opens the manual from the installation path with the viewer associated with .pdf
            // files.
            Process.Start(
                Path.Combine(_settings.Pfad, "Benutzerhandbuch.pdf"));
        }

        public void FachlicheHilfeOeffnen() {
            _log.Info($"{nameof(FachlicheHilfeOeffnen)}()");

            _windowManager.ShowDialog(new DruckvorschauViewModel(Berichte.Handbuch));
        }

        public void InfoOeffnen() {
            _log.Info($"{nameof(InfoOeffnen)}()");

            var vm = IoC.Get<InfoViewModel>();

            // The info dialog is kept out of the taskbar and can be minimized but not resized.
            _windowManager.ShowDialog(vm, null, new Dictionary<String, Object> {
                { "ShowInTaskbar", false },
                { "ResizeMode", ResizeMode.CanMinimize }
            });
        }

        #endregion öffentliche Methoden

        #region protected/interne Methoden

        /// <summary>
        /// Stellt die View, die von diesem ViewModel kommt, als die
        /// Hauptansicht der Anwendung fest (nur einmal beim Laden).
        /// </summary>
        /// <param name="view">
        /// Die neue Ansicht, die von diesem ViewModel verwaltet wird.
        /// </param>
        protected override void OnViewLoaded(Object view) {
            _log.Info($"{nameof(OnViewLoaded)}(…)");

            // Runs once when the view loads, before any Neu call, so tempPath exists by the time
            // Neu lists its templates.
            if (!Directory.Exists(tempPath)) {
                Directory.CreateDirectory(tempPath);
                _log.Info($"Verzeichnis <{tempPath}> wurde neu angelegt");
            }

            // Templates are copied only while the folder holds no file matching FILTER_TEMP, so
            // user copies matching it are never overwritten; any other file of a template's name
            // is replaced by the installation's copy.
            if (Directory.GetFiles(tempPath, FILTER_TEMP).Count() == 0) {
                _log.Info($"Verzeichnis <{tempPath}> hat keine Dateien -> kopiere Templates aus Installationspfad");
                String[] files = Directory.GetFiles(_settings.Pfad + @"\templates");
                for (int i = 0; i < files.Length; i++) {
                    String file = files[i];
                    File.Copy(file, tempPath + "\\" + Path.GetFileName(file), true);
                    _log.Info($"Datei {Path.GetFileName(file)} wurde von {_settings.Pfad} nach {tempPath} kopiert");
                }
            }

            // Element 0 is the program path, so a second argument is a file passed in at start
            // (for example by a double-clicked file) and is opened like one chosen in the dialog.
            var argumente = Environment.GetCommandLineArgs();
            if (argumente.Length >= 2) {
                Oeffnen(argumente[1]);
            }
        }

        /// <inheritdoc/>
        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default(CancellationToken)) {
            var ergebnis = new TaskCompletionSource<bool>();
            Action<Boolean> callback = ergebnis.SetResult;
            // The window may only close once the open input agrees, which may involve asking about
            // unsaved changes; its answer is passed on unchanged.
            if (Eingabe is DateneingabeViewModel) {
                _log.Info($" - aktuelle Eingabe ist DateneingabeViewModel");
                (Eingabe as DateneingabeViewModel).CanCloseAsync().ContinueWith(ChildCanClose => {
                    callback(ChildCanClose.Result);
                });
            } else {
                _log.Info($" - aktuelle Eingabe<{Eingabe}>" +
                    $" (ist nicht DateneingabeViewModel)");

                // Without an open input nothing can be lost, so closing is always allowed.
                callback(true);
            }
            return ergebnis.Task;
        }
        #endregion protected/interne Methoden

        #region Ereignisse

        public async Task HandleAsync(DateiGeoeffnetMessage message, CancellationToken cancellationToken) {
            // The title is the base title plus the file name; the unsaved-changes mark is dropped
            // because the title is set anew.
            DisplayName = Strings.LanmevexKnuspeln + message.Datei.Name;
            DateiGeoeffnet = true;
        }

        public async Task HandleAsync(DateiGeschlossenMessage message, CancellationToken cancellationToken) {
            DisplayName = Strings.LanmevexKnuspeln;
            DateiGeoeffnet = false;
        }

        public async Task HandleAsync(BewertungGeaendertMessage message, CancellationToken cancellationToken) {
            // The mark is appended at most once, however many change messages arrive before the
            // next save.
            if (!DisplayName.EndsWith(Strings.SternGeaendert)) {
                DisplayName += Strings.SternGeaendert;
            }
        }

        public async Task HandleAsync(DateiGespeichertMessage message, CancellationToken cancellationToken) {
            // Saving rebuilds the title without the mark.
            DisplayName = Strings.LanmevexKnuspeln + message.Datei.Name;
        }

        public async Task HandleAsync(FehlerMessage message, CancellationToken cancellationToken) {
            _windowManager.Alert(Strings.SchwererFehler, message.Fehler);
        }

        #endregion Ereignisse

        #region private Methoden

        private void BeiNeu(bool kannSchliessen) {
            // Only when the open input agrees to close. Eingabe is cleared before the file is
            // closed, and DateiGeschlossenMessage resets the title and DateiGeoeffnet in
            // Handle(DateiGeschlossenMessage).
            if (kannSchliessen) {
                Eingabe = null;
                _dataAccess.DateiSchliessen();
                NotifyOfPropertyChange(() => Eingabe);
                _eventAggregator.PublishOnUIThreadAsync(new DateiGeschlossenMessage());
            }
        }

        private void BeiOeffnen(bool kannSchliessen) {
            // Same steps as BeiNeu; the next file is opened afterwards by the caller's dialog.
            if (kannSchliessen) {
                Eingabe = null;
                _dataAccess.DateiSchliessen();
                NotifyOfPropertyChange(() => Eingabe);
                _eventAggregator.PublishOnUIThreadAsync(new DateiGeschlossenMessage());
            }
        }

        private void BeiSchliessen(bool kannSchliessen) {
            // Same steps as BeiNeu, run when the user closes the file from the menu.
            if (kannSchliessen) {
                Eingabe = null;
                _dataAccess.DateiSchliessen();
                NotifyOfPropertyChange(() => Eingabe);
                _eventAggregator.PublishOnUIThreadAsync(new DateiGeschlossenMessage());
            }
        }

        #endregion private Methoden
    }
}
