/*
 * Checks client-side behaviour that sits on top of the data layer: the input view model's reaction
 * to a missing file, the status bar's texts across the open, save and close messages, and the PDF
 * export. The view-model tests wire an EventAggregator by hand and watch the published messages or
 * the changed properties. The export test enters values through DataAccess, renders the PDF into
 * memory, reads it back with PdfSharp and looks for whole lines of text. SammleText flattens a
 * page's content tree into one line per string operand so that those lines can be matched exactly.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANMEVEX.DAL;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.PDF;
using LANMEVEX.Core.ViewModels;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace LANMEVEX.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Walks the content objects depth-first: strings are appended as their own line, operators
        /// are followed into their operands, and sequences into each element. Any other object kind
        /// contributes nothing.
        /// </summary>
        private static void SammleText(CObject objekt, StringBuilder text)
        {
            if (objekt is CString zeichenkette)
            {
                text.AppendLine(zeichenkette.Value);
            }
            else if (objekt is COperator operation)
            {
                SammleText(operation.Operands, text);
            }
            else if (objekt is CSequence folge)
            {
                foreach (var teil in folge)
                {
                    SammleText(teil, text);
                }
            }
        }

        /// <summary>
        /// Subscribed to the aggregator so a test can read the text of the last FehlerMessage it
        /// received; a later message overwrites an earlier one.
        /// </summary>
        private class Fehlerempfaenger : IHandle<FehlerMessage>
        {
            public string Fehler { get; private set; }

            public Task HandleAsync(FehlerMessage message, CancellationToken cancellationToken)
            {
                Fehler = message.Fehler;
                return Task.CompletedTask;
            }
        }

        [Fact]
        public async Task Dateneingabe_TabsOhneGeoeffneteDatei_MeldetFehlerUndEndetDasLaden()
        {
            // A plain SynchronizationContext posts its callbacks to the thread pool, so code that
            // captures or posts to the current context has one to use in the test runner.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var eventAggregator = new EventAggregator();
            var empfaenger = new Fehlerempfaenger();
            eventAggregator.SubscribeOnPublishedThread(empfaenger);
            var eingabe = new LANMEVEX.Client.ViewModels.Eingabe.DateneingabeViewModel(null, eventAggregator, new DataAccess(), null);
            // RunContinuationsAsynchronously keeps the awaiting test code from running inline
            // inside the PropertyChanged handler that completes this task.
            var geladen = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            eingabe.PropertyChanged += (o, e) =>
            {
                if (e.PropertyName == nameof(eingabe.DateiWirdGeladen))
                {
                    // TrySetResult keeps only the first reported value and ignores later
                    // notifications; the assertion below requires that first value to be false.
                    geladen.TrySetResult(eingabe.DateiWirdGeladen);
                }
            };

            // Wie beim Anzeigen der Eingabe: die Ansicht wird angehängt und ist bereit.
            ((IViewAware)eingabe).AttachView(new object());

            // The ten-second delay acts as a timeout: if it wins the race, Assert.Same fails
            // instead of the test hanging.
            Assert.Same(geladen.Task, await Task.WhenAny(geladen.Task, Task.Delay(10000)));
            Assert.False(geladen.Task.Result);
            Assert.Contains("Es ist keine Datei geöffnet.", empfaenger.Fehler);
            Assert.Empty(eingabe.Items);
        }

        [Fact]
        public async Task Statusbar_TexteBeimOeffnenSpeichernUndSchliessen()
        {
            using (var datei = new Vorlagendatei())
            {
                var eventAggregator = new EventAggregator();
                var statusbar = new StatusbarViewModel(eventAggregator);
                var info = datei.DataAccess.Datei;
                Assert.Equal("Bereit", statusbar.StatusText);

                await eventAggregator.PublishOnUIThreadAsync(new DateiGeoeffnetMessage(info));
                // The status text is the path and the file name joined with a backslash.
                Assert.Equal($"{info.Pfad}\\{info.Name}", statusbar.StatusText);
                Assert.Equal($"Vorlagenversion: {info.Vorlagenversion}", statusbar.Vorlagenversion);
                // The "G" format uses the current culture's short date and long time, so the
                // expected text follows the machine's culture.
                Assert.Equal($"Letzte Sicherung: {info.GespeichertAm.Value:G}", statusbar.GespeichertAm);

                // Clearing GespeichertAm before the save message exercises the "NIEMALS" text for
                // a file that has never been saved.
                info.GespeichertAm = null;
                await eventAggregator.PublishOnUIThreadAsync(new DateiGespeichertMessage(info));
                Assert.Equal("Letzte Sicherung: NIEMALS", statusbar.GespeichertAm);

                // Closing resets StatusText to its initial "Bereit" and clears both version and
                // save texts to null.
                await eventAggregator.PublishOnUIThreadAsync(new DateiGeschlossenMessage());
                Assert.Equal("Bereit", statusbar.StatusText);
                Assert.Null(statusbar.Vorlagenversion);
                Assert.Null(statusbar.GespeichertAm);
            }
        }

        [Fact]
        public async Task PdfExport_SchreibtTabsUndEingegebeneWerte()
        {
            using (var datei = new Vorlagendatei())
            {
                var werte = new[] { ("1", "Altlast Nord"), ("3", "Tankstelle"), ("5", "Altöl"), ("7", "Blei"), ("9", "Gewerbe"), ("11", "6"), ("12", "Versiegelt") };
                foreach (var (eingabe, wert) in werte)
                {
                    var feld = await datei.GibFeld(eingabe);
                    feld.Wert = wert;
                    // Each field is saved on its own right after its value is set.
                    await datei.DataAccess.SpeichereEingabenAsync(new[] { feld });
                }

                var stream = new MemoryStream();
                new PdfExportService().GeneratePdfRadsch(datei.DataAccess, stream);

                // The export leaves the stream positioned after the written data; the reader needs
                // it rewound to the start.
                stream.Position = 0;
                var text = new StringBuilder();
                foreach (var seite in PdfReader.Open(stream, PdfDocumentOpenMode.Import).Pages)
                {
                    SammleText(ContentReader.ReadContent(seite), text);
                }

                // AppendLine ends lines with Environment.NewLine, so splitting on '\n' and
                // trimming '\r' yields the bare lines on both line-ending conventions.
                var zeilen = text.ToString().Split('\n').Select(z => z.TrimEnd('\r')).ToList();
                foreach (var tab in await datei.DataAccess.GibAlleTabsAsync())
                {
                    // Contains on the list of lines demands a whole-line match, not a substring.
                    Assert.Contains(tab.Titel, zeilen);
                }

                Assert.Contains("Gewerbe", zeilen);
                // A decision field appears with its chosen text followed by the name of its risk
                // level in parentheses.
                Assert.Contains("Versiegelt (Risiko: MindertRisiko)", zeilen);
            }
        }
    }
}
