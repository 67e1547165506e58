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
        private class Dateidialog : ISaveFileDialogService, IOpenFileDialogService
        {
            public string Title { get; set; }

            public string InitialDirectory { get; set; }

            public bool OverwritePrompt { get; set; }

            public string Filter { get; set; }

            public string FileName { get; set; }

            public string DefaultExt { get; set; }

            public bool AddExtension { get; set; }

            public bool? ShowDialog()
            {
                return true;
            }
        }

        /// <summary>
        /// Legt die Vorlage in den Benutzerordner, wie ShellViewModel beim Laden seiner Ansicht, und
        /// wählt im Dialog die neue Datei Neu.lanmevex.
        /// </summary>
        private static ShellViewModel ErzeugeShell(Vorlagendatei datei)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(datei.Ordner, "benutzer"));
            var benutzerordner = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LANMEVEX");
            Directory.CreateDirectory(benutzerordner);
            File.Copy(Path.Combine(new ProgrammInfo().Pfad, "templates", "DummyTemp.lanmevex"), Path.Combine(benutzerordner, "DummyTemp.lanmevex"), true);
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());

            var dialog = new Dateidialog { FileName = Path.Combine(datei.Ordner, "Neu.lanmevex") };
            var container = datei.RegistriereContainer();
            container.Singleton<IWindowManager, TelerikWindowManager>();
            container.RegisterInstance(typeof(IProgrammInfo), null, new ProgrammInfo());
            container.PerRequest<ShellViewModel>();
            container.PerRequest<Dateneingabe>();
            container.PerRequest<IFachlicheHilfeViewModel, FachlicheHilfeViewModel>();
            container.PerRequest<StatusbarViewModel>();
            container.Instance<ISaveFileDialogService>(dialog);
            container.Instance<IOpenFileDialogService>(dialog);
            return IoC.Get<ShellViewModel>();
        }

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

        [Fact]
        public async Task Titel_UndKannEigenschaften_FolgenDerDatei()
        {
            using (var datei = new Vorlagendatei(oeffnen: false))
            {
                var shell = ErzeugeShell(datei);
                var eventAggregator = IoC.Get<IEventAggregator>();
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
