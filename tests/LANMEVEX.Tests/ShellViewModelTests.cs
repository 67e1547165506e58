using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANMEVEX.Client.Klassen;
using LANMEVEX.Client.ViewModels;
using LANMEVEX.Core.Klassen;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.Services;
using LANMEVEX.Core.ViewModels;
using LANMEVEX.DAL;
using Xunit;
using Dateneingabe = LANMEVEX.Client.ViewModels.Eingabe.DateneingabeViewModel;

namespace LANMEVEX.Tests
{
    /// <summary>
    /// Das Hauptfenster-View-Model mit dem Container, wie der Bootstrapper ihn füllt; die Dateidialoge
    /// gibt der Test.
    /// </summary>
    public class ShellViewModelTests
    {
        /// <summary>
        /// A single instance serves both the save and the open dialog interfaces. Setting FileName
        /// therefore decides the path for whichever dialog the shell shows next, and ShowDialog
        /// always reports confirmation.
        /// </summary>
        private class Dateidialog : ISaveFileDialogService, IOpenFileDialogService
        {
            public string Title { get; set; }

            public string InitialDirectory { get; set; }

            public bool OverwritePrompt { get; set; }

            public string Filter { get; set; }

            public string FileName { get; set; }

            public string DefaultExt { get; set; }

            public bool AddExtension { get; set; }

            /// <summary>
            /// Counts the dialogs shown, so a test can prove that a refused action never reached
            /// the dialog.
            /// </summary>
            public int Aufrufe { get; private set; }

            public bool? ShowDialog()
            {
                Aufrufe++;
                return true;
            }
        }

        /// <summary>
        /// Eine Eingabe, die das Schließen ablehnt, wie nach einem fehlgeschlagenen Speichern.
        /// </summary>
        private class AblehnendeDateneingabe : Dateneingabe
        {
            /// <summary>
            /// Stands in for the regular input so that every close request is refused.
            /// </summary>
            public AblehnendeDateneingabe(IWindowManager windowManager, IEventAggregator eventAggregator, IDataAccess dataAccess, ISaveFileDialogService saveFileDialog)
                : base(windowManager, eventAggregator, dataAccess, saveFileDialog)
            {
            }

            public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default(CancellationToken))
            {
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Legt die Vorlage in den Benutzerordner, wie ShellViewModel beim Laden seiner Ansicht, und
        /// wählt im Dialog die neue Datei Neu.lanmevex.
        /// </summary>
        private static ShellViewModel ErzeugeShell(Vorlagendatei datei, Type dateneingabe = null)
        {
            // On Unix-like systems .NET derives LocalApplicationData from XDG_DATA_HOME. Setting
            // it keeps the copied template inside the test folder, which Dispose later deletes.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(datei.Ordner, "benutzer"));
            var benutzerordner = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LANMEVEX");
            Directory.CreateDirectory(benutzerordner);
            // Overwrites any earlier copy, so repeated runs against the same folder do not fail on
            // an existing file.
            File.Copy(Path.Combine(new ProgrammInfo().Pfad, "templates", "DummyTemp.lanmevex"), Path.Combine(benutzerordner, "DummyTemp.lanmevex"), true);
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());

            var dialog = new Dateidialog { FileName = Path.Combine(datei.Ordner, "Neu.lanmevex") };
            var container = datei.RegistriereContainer();
            container.Singleton<IWindowManager, TelerikWindowManager>();
            container.RegisterInstance(typeof(IProgrammInfo), null, new ProgrammInfo());
            container.PerRequest<ShellViewModel>();
            // Maps the input base type to the requested subtype, so a test can swap in the
            // refusing input without changing the shell.
            container.RegisterPerRequest(typeof(Dateneingabe), null, dateneingabe ?? typeof(Dateneingabe));
            container.PerRequest<IFachlicheHilfeViewModel, FachlicheHilfeViewModel>();
            container.PerRequest<StatusbarViewModel>();
            container.Instance<ISaveFileDialogService>(dialog);
            container.Instance<IOpenFileDialogService>(dialog);
            // Resolves through IoC, which RegistriereContainer has just pointed at this container.
            return IoC.Get<ShellViewModel>();
        }

        /// <summary>
        /// Neu writes a copy of the template to the dialog's FileName and opens it through the
        /// shared DataAccess.
        /// </summary>
        [Fact]
        public void Neu_KopiertDieVorlageUndOeffnetSie()
        {
            using (var datei = new Vorlagendatei(oeffnen: false))
            {
                var shell = ErzeugeShell(datei);
                Assert.Null(shell.Eingabe);

                shell.Neu();

                Assert.True(File.Exists(Path.Combine(datei.Ordner, "Neu.lanmevex")));
                Assert.Equal("Neu.lanmevex", datei.DataAccess.Datei.Name);
                Assert.Equal(54, datei.DataAccess.Datei.Vorlagenversionsnummer);
                Assert.IsType<Dateneingabe>(shell.Eingabe);
            }
        }

        /// <summary>
        /// Once the current input refuses to close, neither Oeffnen nor the second Neu changes
        /// anything. The dialog was shown only once, for the first Neu, so the refusal comes before
        /// any dialog. "Zweite.lanmevex" is never created, and the input and the open file stay the
        /// same.
        /// </summary>
        [Fact]
        public void NeuUndOeffnen_AbgelehntesSchliessen_LaesstDieOffeneDatei()
        {
            using (var datei = new Vorlagendatei(oeffnen: false))
            {
                var shell = ErzeugeShell(datei, typeof(AblehnendeDateneingabe));
                var dialog = (Dateidialog)IoC.Get<ISaveFileDialogService>();
                shell.Neu();
                var eingabe = shell.Eingabe;
                Assert.IsType<AblehnendeDateneingabe>(eingabe);

                dialog.FileName = datei.Pfad;
                shell.Oeffnen();
                dialog.FileName = Path.Combine(datei.Ordner, "Zweite.lanmevex");
                shell.Neu();

                Assert.Equal(1, dialog.Aufrufe);
                Assert.False(File.Exists(dialog.FileName));
                Assert.Same(eingabe, shell.Eingabe);
                Assert.Equal("Neu.lanmevex", datei.DataAccess.Datei.Name);
            }
        }

        /// <summary>
        /// The title is "LANMEVEX " followed by the file name. Any number of BewertungGeaendert
        /// messages add a single " *", and a save message removes it again. After Schliessen only
        /// "LANMEVEX " with its trailing space remains, and DataAccess has no open file.
        /// </summary>
        [Fact]
        public async Task Titel_UndKannEigenschaften_FolgenDerDatei()
        {
            using (var datei = new Vorlagendatei(oeffnen: false))
            {
                var shell = ErzeugeShell(datei);
                var eventAggregator = IoC.Get<IEventAggregator>();
                // All Kann flags are false before any file is open.
                Assert.False(shell.KannSpeichern || shell.KannPdfExport || shell.KannSchliessen || shell.KannFachlicheHilfeOeffnen);
                shell.Neu();

                await eventAggregator.PublishOnUIThreadAsync(new DateiGeoeffnetMessage(datei.DataAccess.Datei));
                Assert.Equal("LANMEVEX Neu.lanmevex", shell.DisplayName);
                Assert.True(shell.KannSpeichern && shell.KannPdfExport && shell.KannSchliessen && shell.KannFachlicheHilfeOeffnen);

                await eventAggregator.PublishOnUIThreadAsync(new BewertungGeaendertMessage());
                await eventAggregator.PublishOnUIThreadAsync(new BewertungGeaendertMessage());
                Assert.Equal("LANMEVEX Neu.lanmevex *", shell.DisplayName);

                await eventAggregator.PublishOnUIThreadAsync(new DateiGespeichertMessage(datei.DataAccess.Datei));
                Assert.Equal("LANMEVEX Neu.lanmevex", shell.DisplayName);

                shell.Schliessen();
                Assert.Null(shell.Eingabe);
                Assert.Null(datei.DataAccess.Datei);
                Assert.Equal("LANMEVEX ", shell.DisplayName);
                Assert.False(shell.KannSpeichern || shell.KannSchliessen);
            }
        }
    }
}
