/*
 * Runs the data-access layer against a real template file provided by Vorlagendatei: opening and
 * closing, reading the tab, group, input and field hierarchy, saving inputs and remarks, and
 * maintaining the Branchen, Abfallarten and Schadstoffe tables. Each test opens its file in a
 * using block, so the file is disposed at the end of that test. Results are checked either by
 * reading the models again through DataAccess or by querying tables directly through SQLiteDAL.
 * Further tests create a template copy, write template metadata, and build the professional help
 * and hazard assessment models both from the file and in design mode. The test that changes the
 * culture restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;
using LANMEVEX.DAL.SQLtools;
using Xunit;

namespace LANMEVEX.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Queries the database directly through SQLiteDAL, bypassing the models; the tests call it
        /// while a file is open.
        /// </summary>
        private static object Wert(string sql)
        {
            return SQLiteDAL.ExecuteScalar(sql);
        }

        /// <summary>
        /// PropertyInfo.SetValue reaches the setter even when it is not public, which lets a test
        /// mark an item as deleted without going through any other API.
        /// </summary>
        private static void SetzeStatus(ModelBase model, Stati status)
        {
            typeof(ModelBase).GetProperty(nameof(ModelBase.Status)).SetValue(model, status);
        }

        [Fact]
        public async Task DateiOeffnen_liestVersionSchreibtGespeichertAmUndSchliesst()
        {
            using (var datei = new Vorlagendatei())
            {
                Dateiinfo info = datei.DataAccess.Datei;
                // The timestamp string carries no offset, so it parses as Unspecified, and
                // ToLocalTime treats it as UTC before the short local date is taken; the expected
                // version text therefore depends on the machine's time zone and culture.
                string datum = DateTime.Parse("2026-01-01T00:00:00", CultureInfo.InvariantCulture).ToLocalTime().ToShortDateString();
                Assert.Equal("Standort.lanmevex", info.Name);
                Assert.Equal(datei.Ordner, info.Pfad);
                Assert.Equal(54, info.Vorlagenversionsnummer);
                Assert.Equal($"LANMEVEX-Vorlage 54 ({datum})", info.Vorlagenversion);
                Assert.NotNull(info.GespeichertAm);
                // Opening must already have written a GespeichertAm entry to the Einstellung
                // table.
                Assert.NotNull(Wert("SELECT Wert FROM Einstellung WHERE Name = 'GespeichertAm'"));

                Assert.True(datei.DataAccess.DateiSchliessen());
                Assert.Null(datei.DataAccess.Datei);
                // A second close has nothing to close: it returns false and leaves an error
                // message in LetzterFehler instead of throwing.
                Assert.False(datei.DataAccess.DateiSchliessen());
                Assert.NotEmpty(datei.DataAccess.LetzterFehler);
                // Once the file is closed, reading methods throw a plain Exception carrying the
                // message that no file is open.
                var ausnahme = await Assert.ThrowsAsync<Exception>(() => datei.DataAccess.GibAlleTabsAsync());
                Assert.Equal("Es ist keine Datei geöffnet.", ausnahme.Message);
            }

            var dataAccess = new DataAccess();
            Assert.False(dataAccess.DateiOeffnen("/gibt/es/nicht.lanmevex"));
            // A failed open returns false, and the error text includes the path that was tried.
            Assert.Contains("/gibt/es/nicht.lanmevex", dataAccess.LetzterFehler);
        }

        [Fact]
        public async Task Lesen_TabsGruppenEingabenUndFelderMitAuswahl()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                var tabs = (await da.GibAlleTabsAsync()).ToList();
                Assert.Equal(7, tabs.Count);
                Assert.Equal("Nutzung", tabs[4].Name);
                // Freshly read models start with the status Aktuell; changing a value moves them
                // to Geaendert, as the save tests show.
                Assert.All(tabs, t => Assert.Equal(Stati.Aktuell, t.Status));

                var gruppe = (await da.GibAlleEingabegruppenAsync(tabs[4].Name)).Single();
                Assert.Equal("Standortnutzung", gruppe.Name);
                var eingaben = (await da.GibAlleEingabenAsync(gruppe.Name)).ToList();
                Assert.Equal(new[] { "Nutzung:", "Art des Gewerbes:" }, eingaben.Select(e => e.Beschriftung));

                // GibFeld takes an input's ID; the fields of the two inputs are read separately.
                Feld nutzung = await datei.GibFeld(eingaben[0].ID);
                Assert.Equal(Feldarten.Auswahlfeld, nutzung.Feldart);
                Assert.Equal(new[] { "Wohnen", "Gewerbe", "Industrie" }, nutzung.Auswahlmoeglichkeiten.Select(a => a.Text));
                Assert.True(nutzung.BewirktAnzeigeausnahme && nutzung.IstPflicht && nutzung.Anzeigen);
                Assert.Null(nutzung.Wert);
                Assert.Equal(Stati.Aktuell, nutzung.Status);

                Feld gewerbe = await datei.GibFeld(eingaben[1].ID);
                // The trade field is hidden by default and has one display exception, tied to the
                // usage field having the value "Gewerbe", under a rule that every listed exception
                // must apply.
                Assert.False(gewerbe.Anzeigen);
                Assert.Equal(Anzeigeausnahmeregeln.AlleRegelnMuessenZutreffen, gewerbe.Anzeigeausnahmeregel);
                var ausnahme = Assert.Single(gewerbe.Anzeigeausnahmen);
                Assert.Equal(nutzung.ID, ausnahme.ID);
                Assert.Equal("Gewerbe", ausnahme.Wert);

                Assert.Equal(new[] { "Sand", "Kies", "Lehm" }, (await datei.GibFeld("11")).Auswahlmoeglichkeiten.Select(a => a.Text));
                Assert.Equal(new Risikostufen?[] { Risikostufen.MindertRisiko, Risikostufen.ErhoehtRisiko }, (await datei.GibFeld("12")).Auswahlmoeglichkeiten.Select(a => a.Risiko));
                // For this field the choice's ID is its display text, which is the form the hazard
                // lookups below take as their input.
                Assert.Equal("Chemische Industrie", (await datei.GibFeld("3")).Auswahlmoeglichkeiten[0].ID);
                Assert.Equal(Pfade.Grundwasser, (await datei.GibFeld("4")).Pfad);
                Assert.Equal(DatumUhrzeitEingabeart.NurDatum, (await datei.GibFeld("2")).DatumUhrzeitEingabeart);
            }
        }

        [Fact]
        public async Task SpeichereEingaben_TextDatumUndEntscheidungMitRisiko()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                Feld text = await datei.GibFeld("1");
                Feld datum = await datei.GibFeld("2");
                Feld entscheidung = await datei.GibFeld("12");
                // A multi-line text checks how line breaks are stored.
                text.Wert = "Zeile 1" + Environment.NewLine + "Zeile 2";
                datum.Wert = new DateTime(2026, 5, 4, 13, 30, 0).ToString(CultureInfo.InvariantCulture);
                entscheidung.Wert = "Unversiegelt";
                // Assigning Wert is enough to change the status to Geaendert; the save below
                // relies on this status to select what to write.
                Assert.Equal(Stati.Geaendert, text.Status);

                await da.SpeichereEingabenAsync(new[] { text, datum, entscheidung });

                // The line break is stored as "<br/>" in Inhalt; the read-back below must turn it
                // into Environment.NewLine again.
                Assert.Equal("Zeile 1<br/>Zeile 2", Wert("SELECT Inhalt FROM Eingabe_Feld_Inhalt WHERE Eingabe_Feld = 1"));
                // The date is passed as an invariant-culture string; the test expects 1 in the
                // Uhrzeitanzeige column for it.
                Assert.Equal(1L, Wert("SELECT Uhrzeitanzeige FROM Eingabe_Feld_Inhalt WHERE Eingabe_Feld = 2"));
                // The risk of the chosen option is stored with the content: the test expects 4 for
                // "Unversiegelt", read back as ErhoehtRisiko, and 2 for "Versiegelt" below.
                Assert.Equal(4L, Wert("SELECT Risiko FROM Eingabe_Feld_Inhalt WHERE Eingabe_Feld = 12"));
                Assert.Equal(text.Wert, (await datei.GibFeld("1")).Wert);
                Assert.Equal(datum.Wert, (await datei.GibFeld("2")).Wert);
                Assert.Equal(Risikostufen.ErhoehtRisiko, (await datei.GibFeld("12")).Risiko);

                // Ein zweites Speichern ersetzt den Inhalt.
                entscheidung.Wert = "Versiegelt";
                await da.SpeichereEingabenAsync(new[] { entscheidung });
                // Saving the same field again must leave exactly one content row for it rather
                // than adding a second one.
                Assert.Equal(1L, Wert("SELECT COUNT(*) FROM Eingabe_Feld_Inhalt WHERE Eingabe_Feld = 12"));
                Assert.Equal(2L, Wert("SELECT Risiko FROM Eingabe_Feld_Inhalt WHERE Eingabe_Feld = 12"));
            }
        }

        [Fact]
        public async Task SpeichereBemerkungen_GeaenderteBemerkungWirdGeschrieben()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                var eingaben = (await da.GibAlleEingabenAsync("Standort")).ToList();
                eingaben[1].Bemerkungen = "Begehung bei Regen";
                // Changing Bemerkungen also marks the input as changed.
                Assert.Equal(Stati.Geaendert, eingaben[1].Status);

                await da.SpeichereBemerkungenAsync(eingaben);

                // A fresh read confirms that the remark reached the file and is not just left in
                // the in-memory model.
                Assert.Equal("Begehung bei Regen", (await da.GibAlleEingabenAsync("Standort")).ElementAt(1).Bemerkungen);
            }
        }

        [Fact]
        public async Task Branchen_LesenEinfuegenAendernLoeschen()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                var branchen = await da.GibBranchenAsync();
                Assert.Equal(new[] { "Chemische Industrie", "Tankstelle", "Landwirtschaft" }, branchen.Select(b => b.Name));
                Assert.Equal(Gefaehrdungspotentiale.Hoch, branchen[1].GefaehrdungLuft);

                branchen[0].GefaehrdungLuft = Gefaehrdungspotentiale.Hoch;
                // A deleted row is expressed only through its Status; the item stays in the list
                // passed to the save.
                SetzeStatus(branchen[2], Stati.Geloescht);
                // The new item has not been read from the file; the save must insert it alongside
                // the update and the delete in one call.
                branchen.Add(new Branche() { Name = "Gießerei", GefaehrdungBoden = Gefaehrdungspotentiale.Mittel, Sortierung = 4 });
                Assert.True(await da.SpeicherBranchenAsync(branchen));

                var gelesen = await da.GibBranchenAsync();
                // After the round trip the deleted entry is gone and the new one appears last,
                // while the order of the kept entries is unchanged.
                Assert.Equal(new[] { "Chemische Industrie", "Tankstelle", "Gießerei" }, gelesen.Select(b => b.Name));
                Assert.Equal(Gefaehrdungspotentiale.Hoch, gelesen[0].GefaehrdungLuft);
                Assert.Equal(Gefaehrdungspotentiale.Mittel, gelesen[2].GefaehrdungBoden);
            }
        }

        [Fact]
        public async Task Abfallarten_LesenEinfuegenAendernLoeschen()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                var abfallarten = await da.GibAbfallartenAsync();
                Assert.Equal(new[] { "Bauschutt", "Altöl" }, abfallarten.Select(a => a.Name));

                abfallarten[0].Gefaehrdung = Gefaehrdungspotentiale.Mittel;
                // Same pattern as for Branchen: one change, one deletion marked by status, and one
                // new row, saved together in one call.
                SetzeStatus(abfallarten[1], Stati.Geloescht);
                abfallarten.Add(new Abfallart() { Name = "Hausmüll", Gefaehrdung = Gefaehrdungspotentiale.Gering, Sortierung = 3 });
                Assert.True(await da.SpeicherAbfallartenAsync(abfallarten));

                var gelesen = await da.GibAbfallartenAsync();
                Assert.Equal(new[] { "Bauschutt", "Hausmüll" }, gelesen.Select(a => a.Name));
                Assert.Equal(Gefaehrdungspotentiale.Mittel, gelesen[0].Gefaehrdung);
            }
        }

        [Fact]
        public async Task Schadstoffe_LesenEinfuegenAendernLoeschen()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                var schadstoffe = await da.GibSchadstoffeAsync();
                Assert.Equal(new[] { "Benzol", "Blei" }, schadstoffe.Select(s => s.Name));

                schadstoffe[1].GefaehrdungGrundwasser = Gefaehrdungspotentiale.Hoch;
                SetzeStatus(schadstoffe[0], Stati.Geloescht);
                // Here the first entry is deleted, so the edited "Blei" moves to index 0 in the
                // list read back.
                schadstoffe.Add(new Schadstoff() { Name = "Cadmium", GefaehrdungLuft = Gefaehrdungspotentiale.Gering, Sortierung = 3 });
                Assert.True(await da.SpeicherSchadstoffeAsync(schadstoffe));

                var gelesen = await da.GibSchadstoffeAsync();
                Assert.Equal(new[] { "Blei", "Cadmium" }, gelesen.Select(s => s.Name));
                Assert.Equal(Gefaehrdungspotentiale.Hoch, gelesen[0].GefaehrdungGrundwasser);
            }
        }

        [Fact]
        public async Task Gefaehrdungspotential_HoechsteBewertungDerAuswahl()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                // Each call reduces several selected names to a single text for one pathway; the
                // expected texts below pin down the result per combination.
                Assert.Equal("Prüfwert überschritten", await da.GibBranchengefaehrdungspotentialAsync(new[] { "Landwirtschaft", "Chemische Industrie" }, Pfade.Grundwasser));
                Assert.Equal("kein Verdacht", await da.GibSchadstoffegefaehrdungspotentialAsync(new[] { "Blei" }, Pfade.Luft));
                // An empty selection gives "kein Eintrag" instead of a rating.
                Assert.Equal("kein Eintrag", await da.GibBranchengefaehrdungspotentialAsync(new string[0], Pfade.Luft));
                Assert.Equal("Prüfwert unterschritten", await da.GibBranchengefaehrdungspotentialAsync(new[] { "Tankstelle", "Landwirtschaft" }, Pfade.Boden));
                Assert.Equal("Prüfwert überschritten", await da.GibSchadstoffegefaehrdungspotentialAsync(new[] { "Blei", "Benzol" }, Pfade.Boden));
                // The waste-type lookup takes no pathway argument.
                Assert.Equal("kein Verdacht", await da.GibAbfallartengefaehrdungspotentialAsync(new[] { "Bauschutt" }));
            }
        }

        [Fact]
        public async Task SpeicherVorlage_SchreibtVersionUndSortierung()
        {
            var kultur = CultureInfo.DefaultThreadCurrentCulture;
            var threadkultur = CultureInfo.CurrentCulture;
            // Both the default for new threads and the current thread get de-DE, so dates are
            // formatted as dd.MM.yyyy wherever the saving code runs.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var datei = new Vorlagendatei())
                {
                    var da = datei.DataAccess;
                    var tabs = (await da.GibAlleTabsAsync()).ToList();
                    // Raising the first tab's Sortierung to 8 should move it behind the others;
                    // the name read back last checks that.
                    tabs[0].Sortierung = 8;
                    // Only two tabs are handed over; the assertions check the new sorting, version
                    // and distribution date.
                    var vorlage = new Vorlage() { Version = 60, Verteilungsdatum = new DateTime(2026, 6, 13, 12, 0, 0) };
                    vorlage.Tabs.Add(tabs[0]);
                    vorlage.Tabs.Add(tabs[1]);

                    Assert.True(await da.SpeicherVorlageAsync(vorlage));

                    Assert.Equal("Allgemein", (await da.GibAlleTabsAsync()).Last().Name);
                    // Closing and reopening makes the version values come from the file, not from
                    // state kept by the DataAccess instance.
                    da.DateiSchliessen();
                    Assert.True(da.DateiOeffnen(datei.Pfad));
                    Assert.Equal(60, da.Datei.Vorlagenversionsnummer);
                    // The distribution date is expected at the end of the version text in the
                    // de-DE short format.
                    Assert.EndsWith("(13.06.2026)", da.Datei.Vorlagenversion);
                }
            }
            finally
            {
                // Both cultures are restored even when an assertion fails, so later tests see the
                // culture they started with.
                CultureInfo.DefaultThreadCurrentCulture = kultur;
                CultureInfo.CurrentCulture = threadkultur;
            }
        }

        [Fact]
        public async Task ErstelleNeueVorlage_KopieMitNaechsterVersion()
        {
            using (var datei = new Vorlagendatei(oeffnen: false))
            {
                var da = datei.DataAccess;
                // The new template is built from a file that is not open, and building it does not
                // open anything; Datei is still null afterwards.
                string neu = da.ErstelleNeueVorlageAufBasisEinerVorlage(datei.Pfad);

                Assert.Null(da.Datei);
                Assert.Equal(datei.Ordner, Path.GetDirectoryName(neu));
                // The copy lies in the same folder as the source, and its name starts with a fixed
                // prefix and the next version number, one above the source's 54.
                Assert.StartsWith("DummyTemp_55_", Path.GetFileName(neu));
                Assert.True(da.DateiOeffnen(neu));
                // The copy opens as a normal template file and carries the raised version number.
                Assert.Equal(55, da.Datei.Vorlagenversionsnummer);

                // Bemerkungen werden auch in der neuen Vorlage gespeichert.
                var eingaben = (await da.GibAlleEingabenAsync("Standort")).ToList();
                eingaben[0].Bemerkungen = "Nach Version 55";
                await da.SpeichereBemerkungenAsync(eingaben);
                // Writing remarks must also work in the copy.
                Assert.Equal("Nach Version 55", (await da.GibAlleEingabenAsync("Standort")).First().Bemerkungen);
            }
        }

        [Fact]
        public void FachlicheHilfe_AusDateiUndImDesignModus()
        {
            using (var datei = new Vorlagendatei())
            {
                // With false, the help is built from the open file: one section per tab, each with
                // its groups and input help entries.
                var hilfe = datei.DataAccess.GibFachlicheHilfe(false);
                Assert.Equal(7, hilfe.Abschnitte.Count);
                Assert.Equal("Allgemeine Angaben", hilfe.Abschnitte[0].Titel);
                var eintrag = hilfe.Abschnitte[0].Gruppen.Single().Eingabehilfen.Single();
                Assert.Equal("Bezeichnung:", eintrag.Beschriftung);
                Assert.True(eintrag.Sichtbar);
                Assert.Equal(datei.DataAccess.Datei.Vorlagenversion, hilfe.Vorlagenversion);

                // With true, the help holds fixed sample sections that do not depend on the file's
                // tabs, as the two titles show.
                var design = datei.DataAccess.GibFachlicheHilfe(true);
                Assert.Equal(new[] { "Branchen", "Pfade" }, design.Abschnitte.Select(a => a.Titel));
                Assert.Equal(3, design.Abschnitte[1].Gruppen.Count);
            }
        }

        [Fact]
        public void FachlicheHilfe_DatenquelleDesBerichtsAufEigenerInstanz()
        {
            using (var datei = new Vorlagendatei())
            {
                // As a report engine does: its own instance of DataSource, DataMember with the report's parameters.
                var quelle = (Telerik.Reporting.ObjectDataSource)new LANMEVEX.Reports.FachlicheHilfe.FachlicheHilfe().DataSource;
                // The report's data source holds a Type instead of an instance, and DataMember
                // names the method to call on it.
                var typ = (Type)quelle.DataSource;
                // Parameter values are stored as expressions starting with '='; the leading signs
                // are removed and the rest is converted to the parameter's declared type.
                var werte = quelle.Parameters.Select(p => Convert.ChangeType(p.Value.ToString().TrimStart('='), p.Type)).ToArray();
                // Activator.CreateInstance needs a public parameterless constructor; the method
                // then runs on that new instance, not on datei.DataAccess.
                var hilfe = (DAL.Models.FachlicheHilfe.FachlicheHilfe)typ.GetMethod(quelle.DataMember).Invoke(Activator.CreateInstance(typ), werte);

                // The separately created instance must still see the file opened through
                // datei.DataAccess, since its result carries that file's template version.
                Assert.Equal(datei.DataAccess.Datei.Vorlagenversion, hilfe.Vorlagenversion);
                Assert.Equal(7, hilfe.Abschnitte.Count);
                Assert.Equal("Bezeichnung:", hilfe.Abschnitte[0].Gruppen.Single().Eingabehilfen.Single().Beschriftung);
            }
        }

        [Fact]
        public async Task Gefaehrdungsabschaetzung_AusDateiUndImDesignModus()
        {
            using (var datei = new Vorlagendatei())
            {
                var da = datei.DataAccess;
                Feld nutzung = await datei.GibFeld("9");
                Feld boden = await datei.GibFeld("11");
                Feld entscheidung = await datei.GibFeld("12");
                Feld datum = await datei.GibFeld("2");
                nutzung.Wert = "Gewerbe";
                // A multiple choice is stored as the chosen option IDs joined with "|"; here the
                // first and third option.
                boden.Wert = boden.Auswahlmoeglichkeiten[0].ID + "|" + boden.Auswahlmoeglichkeiten[2].ID;
                entscheidung.Wert = "Versiegelt";
                datum.Wert = new DateTime(2026, 5, 4, 13, 30, 0).ToString(CultureInfo.InvariantCulture);
                // All four fields are saved in one call before the assessment is built from the
                // file.
                await da.SpeichereEingabenAsync(new[] { nutzung, boden, entscheidung, datum });

                var gutachten = da.GibGefaehrdungsabschaetzung(false);
                var felder = gutachten.Abschnitte.SelectMany(t => t.Gruppen).SelectMany(g => g.Eingaben)
                    .ToDictionary(e => e.Beschriftung, e => e.Felder.Single());
                Assert.Equal(new[] { "Allgemeine Angaben", "Nutzung des Standorts", "Aufbau des Untergrunds", "Risikoermittlung" }, gutachten.Abschnitte.Select(a => a.Titel));
                Assert.Equal("Gewerbe", felder["Nutzung:"].Inhalt);
                // The assessment shows the chosen options' texts joined with "; " instead of their
                // stored IDs.
                Assert.Equal("Sand; Lehm", felder["Bodenarten:"].Inhalt);
                Assert.Equal("Versiegelt", felder["Versiegelung:"].Inhalt);
                Assert.Equal(Risikostufen.MindertRisiko, felder["Versiegelung:"].Risiko);
                // Field 2 is date-only, so the date and time entered above appear as the short
                // date alone.
                Assert.Equal(new DateTime(2026, 5, 4).ToShortDateString(), felder["Datum der Begehung:"].Inhalt);

                var design = da.GibGefaehrdungsabschaetzung(true);
                // Design mode again gives fixed sample sections instead of the file's content.
                Assert.Equal(new[] { "Branchen", "Risikoermittlung" }, design.Abschnitte.Select(a => a.Titel));
            }
        }
    }
}
