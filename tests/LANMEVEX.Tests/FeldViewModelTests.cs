/*
 * Tests the field view models against fields loaded from a fresh template copy, plus a few text
 * fields built only in memory. Each test first registers the container so that IoC resolves the
 * event aggregator and this file's data access. It then changes either the view model or Feld.Wert
 * and checks that the other side follows. Visibility rules, multi-select encoding, risk levels,
 * date storage, recalculation on a message and the filtered selection dialog are each checked in
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.ViewModels.Eingabe.Felder;
using LANMEVEX.DAL.Models;
using Xunit;

namespace LANMEVEX.Tests
{
    /// <summary>
    /// Die Feld-View-Models auf Feldern aus einer Kopie der Vorlage.
    /// </summary>
    public class FeldViewModelTests
    {
        /// <summary>
        /// Builds a text field that exists only in memory. It can react only through exception
        /// rules that point at other fields' IDs, because it has no ID of its own that anything
        /// refers to.
        /// </summary>
        private static Feld NeuesTextfeld(Anzeigeausnahmeregeln regel, bool anzeigen, params Anzeigeausnahme[] ausnahmen)
        {
            var feld = new Feld { Feldart = Feldarten.Textfeld, Anzeigen = anzeigen, Anzeigeausnahmeregel = regel };
            feld.Anzeigeausnahmen.AddRange(ausnahmen);
            return feld;
        }

        /// <summary>
        /// In this test, hiding a field clears its value, and that can flip other rules. Field 10
        /// is hidden until field 9 reads "Gewerbe". "alle" needs both of its rules, and one of two
        /// never matches, so it stays hidden. "folge" needs any one rule and inverts its
        /// Anzeigen=true when one matches. Switching to "Wohnen" hides field 10 and nulls its
        /// value, so folge's "Schlosserei" rule stops matching and folge shows again.
        /// </summary>
        [Fact]
        public async Task Anzeigeausnahmen_BeideRegelnUndVerbergenLeertDenWert()
        {
            using (var datei = new Vorlagendatei())
            {
                datei.RegistriereContainer();
                var nutzung = new AuswahlfeldViewModel(await datei.GibFeld("9"));
                var gewerbeFeld = await datei.GibFeld("10");
                gewerbeFeld.BewirktAnzeigeausnahme = true;
                var gewerbe = new TextfeldViewModel(gewerbeFeld);
                var andere = new Anzeigeausnahme { ID = "andere", Wert = "x" };
                // Alle Regeln müssen zutreffen: eine von zweien reicht nicht.
                var alle = new TextfeldViewModel(NeuesTextfeld(Anzeigeausnahmeregeln.AlleRegelnMuessenZutreffen, false,
                    new Anzeigeausnahme { ID = nutzung.Feld.ID, Wert = "Gewerbe" }, andere));
                // Mindestens eine Regel: eine von zweien reicht, und Anzeigen wird umgekehrt.
                var folge = new TextfeldViewModel(NeuesTextfeld(Anzeigeausnahmeregeln.MindestensEineRegelMussZutreffen, true,
                    new Anzeigeausnahme { ID = gewerbeFeld.ID, Wert = "Schlosserei" }, andere));
                Assert.False(gewerbe.IstSichtbar);

                nutzung.Feld.Wert = "Gewerbe";
                Assert.True(gewerbe.IstSichtbar);
                Assert.False(alle.IstSichtbar);

                gewerbe.Feld.Wert = "Schlosserei";
                Assert.False(folge.IstSichtbar);

                // The counter is attached only now, so the expected 1 covers just the switch to
                // "Wohnen".
                int sichtbarkeitGeaendert = 0;
                gewerbe.SichtbarkeitGeaendert += (s, e) => sichtbarkeitGeaendert++;
                nutzung.Feld.Wert = "Wohnen";
                Assert.False(gewerbe.IstSichtbar);
                Assert.Equal(1, sichtbarkeitGeaendert);
                Assert.Null(gewerbe.Feld.Wert);
                Assert.True(folge.IstSichtbar);
            }
        }

        /// <summary>
        /// Checks the '|'-separated ID encoding in both directions. Reading "sand||unbekannt|lehm"
        /// drops the empty segment and the unknown ID, giving [sand, lehm]. Adding kies appends its
        /// ID at the end, and clearing writes an empty string rather than null.
        /// </summary>
        [Fact]
        public async Task Mehrfachauswahl_WertUndAuswahlFolgenEinander()
        {
            using (var datei = new Vorlagendatei())
            {
                datei.RegistriereContainer();
                var feld = await datei.GibFeld("11");
                var sand = feld.Auswahlmoeglichkeiten[0];
                var kies = feld.Auswahlmoeglichkeiten[1];
                var lehm = feld.Auswahlmoeglichkeiten[2];
                feld.Wert = sand.ID + "||unbekannt|" + lehm.ID;
                var vm = new MehrfachauswahlfeldViewModel(feld);
                Assert.Equal(new[] { sand, lehm }, vm.Ausgewaehlt);

                vm.Ausgewaehlt.Add(kies);
                Assert.Equal($"{sand.ID}|{lehm.ID}|{kies.ID}", feld.Wert);

                feld.Wert = kies.ID;
                Assert.Equal(new[] { kies }, vm.Ausgewaehlt);

                vm.Ausgewaehlt.Clear();
                Assert.Equal(string.Empty, feld.Wert);
            }
        }

        /// <summary>
        /// For field 12, the value "Unversiegelt" yields ErhoehtRisiko on both the view model and
        /// the field. AuswahlEntfernen resets the value and the risk to null.
        /// </summary>
        [Fact]
        public async Task Entscheidung_RisikoFolgtDerWahl()
        {
            using (var datei = new Vorlagendatei())
            {
                datei.RegistriereContainer();
                var vm = new EntscheidungsfeldViewModel(await datei.GibFeld("12"));
                Assert.True(vm.HatRisikostufen);
                Assert.Null(vm.Risiko);

                vm.Feld.Wert = "Unversiegelt";
                Assert.Equal(Risikostufen.ErhoehtRisiko, vm.Risiko);
                Assert.Equal(Risikostufen.ErhoehtRisiko, vm.Feld.Risiko);

                vm.AuswahlEntfernen();
                Assert.Null(vm.Feld.Wert);
                Assert.Null(vm.Risiko);
            }
        }

        /// <summary>
        /// Stores the field through SpeichereEingabenAsync and reads it back with a new view model
        /// built over a freshly loaded field. This proves the round trip goes through the file, not
        /// through the shared object. Setting null afterwards clears the stored text to null.
        /// </summary>
        [Fact]
        public async Task DatumUhrzeit_GespeichertUndWiederGelesen()
        {
            using (var datei = new Vorlagendatei())
            {
                datei.RegistriereContainer();
                var vm = new DatumUhrzeitFeldViewModel(await datei.GibFeld("2"));
                var zeitpunkt = new DateTime(2026, 5, 4, 13, 30, 0);
                vm.DatumUhrzeit = zeitpunkt;
                await datei.DataAccess.SpeichereEingabenAsync(new[] { vm.Feld });

                var gelesen = new DatumUhrzeitFeldViewModel(await datei.GibFeld("2"));
                Assert.Equal(zeitpunkt, gelesen.DatumUhrzeit);
                gelesen.DatumUhrzeit = null;
                Assert.Null(gelesen.Feld.Wert);
            }
        }

        /// <summary>
        /// The potential field subscribes to the aggregator from the container. Each assertion
        /// relies on the handler having rewritten Feld.Wert by the time the awaited publish
        /// returns. An empty branch list gives "kein Eintrag".
        /// </summary>
        [Fact]
        public async Task Gefaehrdungspotential_RechnetBeiNeuerBranchenauswahl()
        {
            using (var datei = new Vorlagendatei())
            {
                var eventAggregator = datei.RegistriereContainer().GetInstance<IEventAggregator>();
                var potential = new BranchengefaehrdungspotentialViewModel(await datei.GibFeld("4"), datei.DataAccess);

                await eventAggregator.PublishOnUIThreadAsync(new BranchenauswahlGeaendertMessage(new List<string> { "Landwirtschaft", "Tankstelle" }));
                Assert.Equal("Prüfwert überschritten", potential.Feld.Wert);

                await eventAggregator.PublishOnUIThreadAsync(new BranchenauswahlGeaendertMessage(new List<string>()));
                Assert.Equal("kein Eintrag", potential.Feld.Wert);
            }
        }

        /// <summary>
        /// The view model edits the collection passed in, as the check of ausgewaehlt after
        /// toggling IsSelected shows. The filter "TANK" matches "Tankstelle" regardless of case,
        /// while "Landwirtschaft" still stays listed. The button text counts the selected entries.
        /// </summary>
        [Fact]
        public async Task AuswahlBearbeiten_FiltertUndWaehltAus()
        {
            using (var datei = new Vorlagendatei())
            {
                datei.RegistriereContainer();
                var feld = await datei.GibFeld("3");
                var ausgewaehlt = new BindableCollection<Auswahl> { feld.Auswahlmoeglichkeiten[2] };
                var vm = new AuswahlBearbeitenViewModel(feld, ausgewaehlt);
                Func<IEnumerable<string>> sichtbar = () => vm.SelectedableItems.Select(i => i.Auswahl.Text).ToList();
                Assert.Equal(new[] { "Landwirtschaft", "Chemische Industrie", "Tankstelle" }, sichtbar());

                vm.FilterText = "TANK";
                Assert.Equal(new[] { "Landwirtschaft", "Tankstelle" }, sichtbar());

                vm.SelectedableItems.Single(i => i.Auswahl.Text == "Tankstelle").IsSelected = true;
                vm.SelectedableItems.Single(i => i.Auswahl.Text == "Landwirtschaft").IsSelected = false;
                Assert.Equal(new[] { "Tankstelle" }, ausgewaehlt.Select(a => a.Text));
                Assert.Equal("Übernehmen (1 Datensätze)", vm.OKBtnText);
            }
        }
    }
}
