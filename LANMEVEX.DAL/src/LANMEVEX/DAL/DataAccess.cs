/*
 * Reads and writes an SQLite file through the single connection held by SQLiteDAL. DateiOeffnen
 * opens that connection and fills the static Dateiinfo from the Einstellung table; most other
 * public methods first check that the connection is open and throw inside their task if it is not.
 * The readers walk a hierarchy of tabs, groups, inputs and fields, each level selected by its
 * parent's key. The save methods write changes back, choosing INSERT, UPDATE or DELETE from each
 * item's Status. The hazard methods reduce the matching values to the highest level and a label,
 * and the help and report methods turn one sorted joined query into nested objects, or generate
 * placeholder content in design mode.
 */
using Caliburn.Micro;
using LANMEVEX.DAL.Models;
using LANMEVEX.DAL.Models.Properties;
using LANMEVEX.DAL.SQLtools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading.Tasks;
using Gutachten = LANMEVEX.DAL.Models.Gutachten;
using Hilfe = LANMEVEX.DAL.Models.FachlicheHilfe;

namespace LANMEVEX.DAL
{
    /// <summary>
    /// Greift über die SQLite auf den LANMEVEX-Server zu.
    /// </summary>
    public class DataAccess : IDataAccess
    {
        /// <summary>
        /// Instanz des Logs
        /// </summary>
        private readonly ILog log;

        /// <summary>
        /// Enthält alle Informationen z. Datei (LANMEVEX-Server)
        /// Statisch wie die gemeinsame Verbindung, damit jede Instanz, auch die einer Berichtsengine, die geöffnete Datei kennt.
        /// </summary>
        private static Dateiinfo datei;

        /// <summary>
        /// Liefert und speichert den Versionsstand von GEFA
        /// </summary>
        private string gEFAVersion;

        /// <summary>
        /// Speichert die letzte Fehlermeldung
        /// </summary>
        private string letzterFehler;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DataAccess"/>-Klasse
        /// </summary>
        public DataAccess()
        {
            // The logger is taken for the runtime type of the instance, and the start message is
            // logged on every construction, so creating several DataAccess objects logs it several
            // times.
            this.log = LogManager.GetLog(this.GetType());
            this.log.Info(Resources.DataAccess_ApplicationStarted);

            // Assembly.GetEntryAssembly() can return null when no managed entry point started the
            // process. The empty catch then leaves GEFAVersion null, and the log line below prints
            // nothing in its place.
            try
            {
                this.GEFAVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
            catch
            {
            }

            // The logged text is the entry assembly version, a slash, then the version of the
            // assembly that contains this class.
            this.log.Info(Resources.DataAccess_VersionInfo + this.GEFAVersion + "/" + Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        /// <summary>
        /// Liefert oder setzt die Information z. einer vorhandenen Eingabevorlage
        /// </summary>
        public Dateiinfo Datei
        {
            // Reads the static field, so every DataAccess instance returns the same Dateiinfo. It
            // is null before the first successful DateiOeffnen and again after DateiSchliessen.
            get
            {
                return datei;
            }

            // Only this class sets the value: DateiOeffnen assigns a new Dateiinfo, and
            // DateiSchliessen resets it to null on both of its paths.
            private set
            {
                datei = value;
            }
        }

        /// <summary>
        /// Liefert den Versionstand von GEFA (LANMEVEX)
        /// </summary>
        public string GEFAVersion
        {
            // Null when the constructor could not read the entry assembly version;
            // GibFachlicheHilfe and GibGefaehrdungsabschaetzung copy this value into their
            // results.
            get
            {
                return this.gEFAVersion;
            }

            // Set only in the constructor.
            private set
            {
                this.gEFAVersion = value;
            }
        }

        /// <summary>
        /// Liefert die letzte Fehlermeldung 
        /// </summary>
        public string LetzterFehler
        {
            // Null until the first open or close. Empty after a successful DateiOeffnen or
            // DateiSchliessen, and the message of the last failed one otherwise; the query and
            // save methods log and throw instead of setting it.
            get
            {
                return this.letzterFehler;
            }

            private set
            {
                this.letzterFehler = value;
            }
        }

        /// <summary>
        /// Prüft, ob die DEBS geöffnet ist, und protokolliert einen Fehler, wenn nicht.
        /// </summary>
        /// <returns>Gibt an, ob  eine DEBS  geöffnet ist</returns>
        private bool IstDEBSGeoeffnet()
        {
            // Checks the state of the shared connection at call time. A DateiSchliessen through
            // any instance makes every later check fail, whatever instance runs the query.
            bool geoeffnet = SQLiteDAL.SQLiteConnection.State == ConnectionState.Open;
            if (!geoeffnet)
            {
                // The exception object is only created so the logger records it and is never
                // thrown here; each caller throws its own exception with the same resource text.
                var ausnahme = new Exception(Resources.DataAccess_Nicht_angemeldet);
                this.log.Error(ausnahme);
            }

            return geoeffnet;
        }

        /// <summary>
        /// Öffnet eine DEBS
        /// </summary>
        /// <param name="datei">Der Pfad zur DEBS</param>
        /// <returns>Gibt an, ob die Datei erfolgreich geöffnet  wurde</returns>
        public bool DateiOeffnen(string datei)
        {
            // A missing file returns false and sets LetzterFehler. For an existing file there is
            // no try block, so an exception from Open or from one of the setting queries reaches
            // the caller.
            if (File.Exists(datei))
            {
                // Datenbankverbindung aufbauen
                SQLiteDAL.SQLiteConnection.ConnectionString = "Data Source= " + datei + "; Version=3;New=False;Compress=True;UTF8Encoding=True;Journal Mode=Off;Synchronous=Off";
                // Open acts on the static connection that every query in this class uses. Journal
                // Mode=Off and Synchronous=Off in the connection string make SQLite write without
                // a rollback journal and without waiting for the disk.
                SQLiteDAL.SQLiteConnection.Open();
                // Name gets only the file name and Pfad only the folder;
                // ErstelleNeueVorlageAufBasisEinerVorlage uses Pfad to place its copy next to the
                // source.
                this.Datei = new Dateiinfo()
                {
                    Name = Path.GetFileName(datei),
                    Pfad = Path.GetDirectoryName(datei)
                };

                // Vorlagenversion auslesen
                object sqlRueckgabe = SQLiteDAL.ExecuteScalar("SELECT Wert FROM Einstellung WHERE Name = 'Version' COLLATE NOCASE");
                // When a value is present it must be a whole number, because int.Parse throws on
                // anything else. A missing row gives an empty display text and version number 0,
                // which SpeichereBemerkungenAsync treats as below 54.
                if (sqlRueckgabe != null)
                {
                    // The display text comes from a resource format with the stored value
                    // inserted; the distribution date is appended to it below.
                    this.Datei.Vorlagenversion = string.Format(Resources.DataAccess_DateiOeffnen_Vorlagenversion, sqlRueckgabe);
                    this.Datei.Vorlagenversionsnummer = int.Parse(sqlRueckgabe.ToString());
                }
                else
                {
                    this.Datei.Vorlagenversion = string.Empty;
                    this.Datei.Vorlagenversionsnummer = 0;
                }

                // Verteilungsdatum auslesen
                sqlRueckgabe = SQLiteDAL.ExecuteScalar("SELECT Wert FROM Einstellung WHERE Name = 'Verteilungsdatum' COLLATE NOCASE");
                // The date is parsed with the invariant culture, converted to local time and
                // appended in parentheses as a short date in the current culture. Without the
                // setting, the version text stays as set above.
                if (sqlRueckgabe != null)
                {
                    this.Datei.Vorlagenversion += " (" + DateTime.Parse(sqlRueckgabe.ToString(), CultureInfo.InvariantCulture).ToLocalTime().ToShortDateString() + ")";
                }

                // Gespeichert am auslesen:
                // Die Datenbank kann schreibgeschützt sein, bspw. schlanke Kopie von CD. 
                // In dem Fall wenn Gespeichert am kein Wert vorhanden ist, den Wert setzen zu wollen, endet nicht im Standardverhalten des SQLite-Parsers, der bei schreibgeschützten Dateien eigentlich einfach so tut, als ob das SQL-Statement erfolgreich durchlaufen wurde.
                sqlRueckgabe = SQLiteDAL.ExecuteScalar("SELECT Wert FROM Einstellung WHERE Name = 'GespeichertAm' COLLATE NOCASE");
                // Null and DBNull both count as no value. Only then does the method write a row,
                // so an existing GespeichertAm is never overwritten by opening.
                if (sqlRueckgabe != null && !Convert.IsDBNull(sqlRueckgabe))
                {
                    // The stored time is UTC text in invariant format, which the code below also
                    // writes, and it is converted to local time for display.
                    this.Datei.GespeichertAm = DateTime.Parse(sqlRueckgabe.ToString(), CultureInfo.InvariantCulture).ToLocalTime();
                }
                else
                {
                    // The new row's ID is the current row count plus one; for example, with three
                    // rows in Einstellung it gets ID 4. The value is the current UTC time in the
                    // invariant format that the parse above expects.
                    SQLiteDAL.ExecuteNonQuery("INSERT INTO Einstellung (ID, Name, Wert) VALUES ((Select count(name) + 1 from Einstellung), 'GespeichertAm', '" + DateTime.UtcNow.ToString(CultureInfo.InvariantCulture) + "')");

                    // The value is read back instead of reusing the time just written, so
                    // GespeichertAm is set only if the insert really left a row. If the row is
                    // still absent, GespeichertAm is null.
                    sqlRueckgabe = SQLiteDAL.ExecuteScalar("SELECT Wert FROM Einstellung WHERE Name = 'GespeichertAm' COLLATE NOCASE");

                    if ((sqlRueckgabe != null) && !Convert.IsDBNull(sqlRueckgabe))
                        this.Datei.GespeichertAm = DateTime.Parse(sqlRueckgabe.ToString(), CultureInfo.InvariantCulture).ToLocalTime();
                    else
                        this.Datei.GespeichertAm = null;
                }

                // A successful open clears LetzterFehler, so no message from an earlier failure
                // remains.
                this.log.Info("Datei: " + datei + " wurde geöffnet.");
                this.LetzterFehler = string.Empty;
                return true;
            }

            // Only the missing-file case ends here. The message contains the path exactly as the
            // caller passed it, and ErstelleNeueVorlageAufBasisEinerVorlage throws this text.
            this.LetzterFehler = "Datei " + datei + " existiert nicht!";
            this.log.Error(new Exception(this.LetzterFehler));
            return false;
        }

        /// <summary>
        /// Schließt die aktuell geöffnete DEBS
        /// </summary>
        /// <returns>Gibt an, ob die DEBS geschlossen wurde</returns>
        public bool DateiSchliessen()
        {
            // Datei, not the connection state, decides whether there is anything to close. Because
            // Datei is static, a file opened through another instance can be closed here.
            if (this.Datei == null)
            {
                this.LetzterFehler = "Keine Datei ist geöffnet, daher kann auch nichts geschlossen werden.";
                this.log.Warn(this.LetzterFehler);
                return false;
            }

            // Locks the shared connection object, so two concurrent close calls cannot both see it
            // open and both close it.
            lock (SQLiteDAL.SQLiteConnection)
            {
                // Datenbank schließen
                if (SQLiteDAL.SQLiteConnection.State == ConnectionState.Open)
                {
                    // After Close, Datei becomes null, so IstDEBSGeoeffnet fails and every query
                    // method throws until DateiOeffnen runs again.
                    SQLiteDAL.SQLiteConnection.Close();

                    this.LetzterFehler = string.Empty;
                    this.log.Info("Datei: " + this.Datei.Name + " wurde geschlossen.");
                    this.Datei = null;
                    return true;
                }

                // Reached when Datei is set but the connection is already closed. Datei is cleared
                // anyway so both agree that no file is open, but the call reports false and logs
                // an error.
                this.LetzterFehler = "Datei " + this.Datei.Name + " konnte nicht geschlossen werden, weil sie bereits geschlossen ist.";
                this.log.Error(new Exception(this.LetzterFehler));
                this.Datei = null;
                return false;
            }
        }

        /// <summary>
        /// Liest alle vorhanden Tabs der Eingabevorlage aus.
        /// </summary>
        /// <returns>Rückgabeobjekt liefert einen Task.</returns>
        public Task<IEnumerable<EingabeTab>> GibAlleTabsAsync()
        {
            // The work runs in a task from Task.Factory.StartNew. The not-open check also runs
            // inside the task, so its exception surfaces when the task is awaited, not at the
            // call.
            return Task.Factory.StartNew<IEnumerable<EingabeTab>>(() =>
            {
                List<EingabeTab> eingabeTabs = new List<EingabeTab>();

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // Rowid is returned as ID, and the rows are ordered by Sortierung. The help
                    // query joins Gruppe.Tab to Tab.Name, and that same Gruppe.Tab column is what
                    // GibAlleEingabegruppenAsync compares its tabID with.
                    command.CommandText = "SELECT Rowid AS ID, Name, Titel, Sortierung FROM Tab ORDER BY Sortierung ASC";

                    try
                    {
                        SQLiteDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // Each tab is marked Aktuell. SpeicherVorlageAsync writes only tabs
                            // whose Status is Geaendert, so a tab read here is not saved until a
                            // caller changes its Status.
                            eingabeTabs.Add(new EingabeTab()
                            {
                                ID = reader["ID"].ToString(),
                                Name = reader["Name"].ToString(),
                                Titel = reader["Titel"].ToString(),
                                Sortierung = Convert.ToInt32(reader["Sortierung"]),
                                Status = Stati.Aktuell
                            });
                        }

                        reader.Close();
                        // An empty Tab table gives an empty list and a count of 0 in the log, not
                        // an error.
                        this.log.Info($"{eingabeTabs.Count} EingabeTabs wurden aus SQLite gelesen");
                    }
                    catch (Exception exc)
                    {
                        // Errors are logged and then thrown again, so the task faults with the
                        // same exception object the reader raised.
                        this.log.Error(exc);
                        throw exc;
                    }
                }

                return eingabeTabs;
            });
        }

        /// <summary>
        /// Liest alle vorhanden Eingabegruppen der Eingabevorlage aus.
        /// </summary>
        /// <param name="tabID">Die ID der Tabs, damit auch alle Kinder ausgelesen werden können.</param>
        /// <returns>Rückgabeobjekt liefert einen Task.</returns>
        public Task<IEnumerable<Eingabegruppe>> GibAlleEingabegruppenAsync(string tabID)
        {
            // Same pattern as GibAllTabsAsync: the open check runs inside the task, there is one
            // parameterized query, and the list comes in Sortierung order.
            return Task.Factory.StartNew<IEnumerable<Eingabegruppe>>(() =>
            {
                List<Eingabegruppe> eingabeGruppen = new List<Eingabegruppe>();

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // The tab value is bound as a parameter and compared case-insensitively
                    // through COLLATE NOCASE. A tabID without groups yields an empty list, and
                    // unlike tabs the groups get no Status.
                    command.CommandText = "SELECT Rowid AS ID, Name, Kopfzeile, Sortierung, NameAnzeigen FROM [Gruppe] WHERE Tab = @Tab COLLATE NOCASE ORDER BY Sortierung ASC";
                    command.Parameters.Add(new SQLiteParameter("@Tab", tabID));

                    try
                    {
                        SQLiteDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // NameAnzeigen goes through Convert.ToBoolean, so a stored nonzero
                            // number reads as true and 0 as false.
                            eingabeGruppen.Add(new Eingabegruppe()
                            {
                                ID = reader["ID"].ToString(),
                                Name = reader["Name"].ToString(),
                                Kopfzeile = reader["Kopfzeile"].ToString(),
                                Sortierung = Convert.ToInt32(reader["Sortierung"]),
                                NameAnzeigen = Convert.ToBoolean(reader["NameAnzeigen"])
                            });
                        }

                        reader.Close();
                        this.log.Info($"{eingabeGruppen.Count} Eingabegruppen wurden von Tab {tabID} aus SQLite gelesen");
                    }
                    catch (Exception exc)
                    {
                        this.log.Error(exc);
                        throw exc;
                    }
                }

                return eingabeGruppen;
            });
        }

        /// <summary>
        /// Liest alle vorhanden Eingaben der Eingabevorlage aus.
        /// </summary>
        /// <param name="gruppenID">Die ID der Gruppe, damit auch alle Kinder ausgelesen werden können.</param>
        /// <returns>Rückgabeobjekt liefert einen Task.</returns>
        public Task<IEnumerable<Eingabe>> GibAlleEingabenAsync(string gruppenID)
        {
            // Same pattern again, one level down: the inputs whose Gruppe column equals gruppenID,
            // compared case-insensitively, in Sortierung order.
            return Task.Factory.StartNew<IEnumerable<Eingabe>>(() =>
            {
                List<Eingabe> eingabeListe = new List<Eingabe>();

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // Gruppe in Eingabe is the column that the report query joins to Gruppe.Name,
                    // and that is the value expected as gruppenID.
                    command.CommandText = "SELECT Rowid AS ID, Beschriftung, Bemerkungen, Sortierung FROM [Eingabe] WHERE Gruppe = @Gruppe COLLATE NOCASE ORDER BY Sortierung ASC";
                    command.Parameters.Add(new SQLiteParameter("@Gruppe", gruppenID));

                    try
                    {
                        SQLiteDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // A colon is appended to every label for display, so a stored "Area"
                            // becomes "Area:". A NULL Bemerkungen becomes an empty string, because
                            // DBNull.ToString() returns one.
                            eingabeListe.Add(new Eingabe()
                            {
                                ID = reader["ID"].ToString(),
                                Beschriftung = reader["Beschriftung"].ToString() + ":",
                                Bemerkungen = reader["Bemerkungen"].ToString(),
                                Sortierung = Convert.ToInt32(reader["Sortierung"]),
                                Status = Stati.Aktuell
                            });
                        }

                        reader.Close();
                        this.log.Info($"{eingabeListe.Count} Eingaben wurden von Gruppe {gruppenID} aus SQLite gelesen");
                    }
                    catch (Exception exc)
                    {
                        this.log.Error(exc);
                        throw exc;
                    }
                }

                return eingabeListe;
            });
        }

        /// <summary>
        /// Liest alle Felder einer Eingabe mit Wert, Anzeigeausnahmen und Auswahlmöglichkeiten aus.
        /// </summary>
        /// <param name="eingabeID">Die ID der Eingabe, damit auch alle Kinder ausgelesen werden können.</param>
        /// <returns>Rückgabeobjekt liefert einen Task.</returns>
        public Task<IEnumerable<Feld>> GibAlleFelderAsync(string eingabeID)
        {
            // Runs on the thread pool: EingabeViewModel waits for it on the UI thread.
            return Task.Run<IEnumerable<Feld>>(() =>
            {
                // Fields are read in two passes: first the main query fills the whole list, then
                // one command object loads each field's display exceptions and, depending on the
                // field kind, its choices.
                List<Feld> felder = new List<Feld>();

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                // BewirktAnzeigeausnahme is 1 when at least one Anzeigeausnahme row names this
                // field as Ausloeser, and 0 otherwise. The LEFT JOIN keeps fields without a
                // content row, and the Sortierung of Eingabe_Feld decides the order.
                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // Fields without saved content keep a null value.
                    command.CommandText = @"SELECT Eingabe_Feld.Eingabe_Feld_ID AS ID, Feldart, Anzeigen, Pflicht, Pfad, Eingabe_Feld.Uhrzeitanzeige, Anzeigeausnahmeregel, Inhalt,
                                            EXISTS (SELECT 1 FROM Anzeigeausnahme WHERE Anzeigeausnahme.Ausloeser = Eingabe_Feld.Eingabe_Feld_ID) AS BewirktAnzeigeausnahme
                                            FROM Eingabe_Feld
                                            LEFT JOIN Eingabe_Feld_Inhalt ON Eingabe_Feld_Inhalt.Eingabe_Feld = Eingabe_Feld.Eingabe_Feld_ID
                                            WHERE Eingabe_Feld.Eingabe = @Eingabe ORDER BY Eingabe_Feld.Sortierung ASC";
                    // The input ID is bound as a parameter. The query has no COLLATE here, so the
                    // comparison follows the column's own collation.
                    command.Parameters.Add(new SQLiteParameter("@Eingabe", eingabeID));

                    try
                    {
                        SQLiteDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // Only Pfad, Risiko and Inhalt are checked for DBNull. Feldart,
                            // Anzeigen, Pflicht, Uhrzeitanzeige and Anzeigeausnahmeregel must be
                            // non-NULL, because Convert cannot turn DBNull into a number or
                            // boolean. The integer casts to the enums are not range-checked.
                            felder.Add(new Feld()
                            {
                                ID = reader["ID"].ToString(),
                                Feldart = (Feldarten)Convert.ToInt32(reader["Feldart"]),
                                Anzeigen = Convert.ToBoolean(reader["Anzeigen"]),
                                IstPflicht = Convert.ToBoolean(reader["Pflicht"]),
                                Pfad = Convert.IsDBNull(reader["Pfad"]) ? (Pfade?)null : (Pfade)Convert.ToInt32(reader["Pfad"]),
                                DatumUhrzeitEingabeart = (DatumUhrzeitEingabeart)Convert.ToInt32(reader["Uhrzeitanzeige"]),
                                Anzeigeausnahmeregel = (Anzeigeausnahmeregeln)Convert.ToInt32(reader["Anzeigeausnahmeregel"]),
                                BewirktAnzeigeausnahme = Convert.ToBoolean(reader["BewirktAnzeigeausnahme"]),
                                // Text areas are saved with "<br/>" for line breaks.
                                Wert = Convert.IsDBNull(reader["Inhalt"]) ? null : reader["Inhalt"].ToString().Replace("<br/>", System.Environment.NewLine),
                                Status = Stati.Aktuell
                            });
                        }

                        // The field list is complete before any follow-up query runs, and this
                        // reader is closed before the command is reused for those queries.
                        reader.Close();

                        foreach (Feld feld in felder)
                        {
                            // Parameters are cleared per field and only @Feld is added; both
                            // follow-up queries for this field share that one parameter.
                            command.Parameters.Clear();
                            command.Parameters.Add(new SQLiteParameter("@Feld", feld.ID));
                            // Each matching row becomes one Anzeigeausnahme with the Ausloeser
                            // field's ID and the stored Wert, both as strings.
                            command.CommandText = "SELECT Ausloeser, Wert FROM Anzeigeausnahme WHERE Eingabe_Feld = @Feld";
                            reader = command.ExecuteReader();
                            while (reader.Read())
                            {
                                feld.Anzeigeausnahmen.Add(new Anzeigeausnahme() { ID = reader["Ausloeser"].ToString(), Wert = reader["Wert"].ToString() });
                            }

                            reader.Close();

                            string sql;
                            // Field kinds without an entry in AuswahlmoeglichkeitenSql, such as
                            // text and date fields, get no choices. The Branche, Abfallart and
                            // Schadstoff statements ignore the bound @Feld and return the whole
                            // table each time.
                            if (AuswahlmoeglichkeitenSql.TryGetValue(feld.Feldart, out sql))
                            {
                                command.CommandText = sql;
                                reader = command.ExecuteReader();
                                while (reader.Read())
                                {
                                    // Risiko is filled only by the Katalog statement. The other
                                    // statements select NULL AS Risiko so that this reading code
                                    // works for all of them.
                                    feld.Auswahlmoeglichkeiten.Add(new Auswahl()
                                    {
                                        ID = reader["ID"].ToString(),
                                        Text = reader["Text"].ToString(),
                                        Risiko = Convert.IsDBNull(reader["Risiko"]) ? (Risikostufen?)null : (Risikostufen)Convert.ToInt32(reader["Risiko"])
                                    });
                                }

                                reader.Close();
                            }
                        }

                        this.log.Info($"{felder.Count} Felder wurden von Eingabe {eingabeID} aus SQLite gelesen");
                    }
                    catch (Exception exc)
                    {
                        // A failure in any follow-up query ends the whole read, so the task faults
                        // and no partial field list is returned.
                        this.log.Error(exc);
                        throw exc;
                    }
                }

                return felder;
            });
        }

        /// <summary>
        /// Die Auswahlmöglichkeiten eines Feldes aus dem Katalog, bei Entscheidungen mit Risiko.
        /// </summary>
        private const string KatalogSql = "SELECT Wert AS ID, Wert AS Text, Risiko FROM Katalog WHERE Eingabe_Feld = @Feld ORDER BY Sortierung ASC";

        /// <summary>
        /// Die Abfragen der Auswahlmöglichkeiten je Feldart: Branchen, Abfallarten und Schadstoffe mit
        /// dem Namen als ID, Auswahl und Entscheidung aus dem Katalog, Mehrfachauswahl aus den
        /// Eingabehilfen der Gruppe.
        /// </summary>
        private static readonly Dictionary<Feldarten, string> AuswahlmoeglichkeitenSql = new Dictionary<Feldarten, string>()
        {
            { Feldarten.Branchenfeld, "SELECT Name AS ID, Name AS Text, NULL AS Risiko FROM Branche ORDER BY Sortierung ASC" },
            { Feldarten.Abfallartenfeld, "SELECT Name AS ID, Name AS Text, NULL AS Risiko FROM Abfallart ORDER BY Sortierung ASC" },
            { Feldarten.Schadstoffefeld, "SELECT Name AS ID, Name AS Text, NULL AS Risiko FROM Schadstoff ORDER BY Sortierung ASC" },
            { Feldarten.Auswahlfeld, KatalogSql },
            { Feldarten.Entscheidungsfeld, KatalogSql },
            {
                Feldarten.Mehrfachauswahlfeld, @"SELECT Eingabehilfe.Rowid AS ID, Eingabehilfe.Beschriftung AS Text, NULL AS Risiko FROM Eingabehilfe
                                                JOIN Eingabe ON Eingabe.Gruppe = Eingabehilfe.EingabeGruppe
                                                JOIN Eingabe_Feld ON Eingabe_Feld.Eingabe = Eingabe.Eingabe_ID
                                                WHERE Eingabe_Feld.Eingabe_Feld_ID = @Feld ORDER BY Eingabehilfe.Rowid ASC"
            }
        };

        /// <summary>
        /// Speichert alle Einträge der Liste Eingaben in der Datenbank ab.
        /// </summary>
        /// <param name="eingaben">Liste von Eingaben</param>
        /// <returns>Rückgabeobjekt liefert einen Task.</returns>
        public Task SpeichereEingabenAsync(IEnumerable<Feld> eingaben)
        {
            // Writes one content row per field. Fields whose Inhalt and Risiko are both null are
            // skipped, so a field that was never filled leaves no row.
            return Task.Factory.StartNew(() =>
            {
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                string columns;
                string values;
                using (SQLiteCommand iCommand = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // Each field is written with its own statement and without a surrounding
                    // transaction, so an exception stops the loop and leaves the earlier fields
                    // already saved.
                    foreach (Feld eingabe in eingaben)
                    {
                        if (!string.IsNullOrEmpty(eingabe.Inhalt))
                        {
                            // This turns entity text back into characters, turns encoded line
                            // breaks into the platform newline, collapses doubled apostrophes and
                            // trims the result. For example "a &lt;b&gt; ''x'' " becomes "a <b>
                            // 'x'".
                            string erg = eingabe.Inhalt.Replace("&amp;", "&");
                            erg = erg.Replace("&lt;", "<");
                            erg = erg.Replace("&gt;", ">");
                            erg = erg.Replace("&quot;", "\"");
                            // The CRLF entity pair must be replaced before the lone LF entity. In
                            // the other order the CR entity would stay behind as text in front of
                            // a newline.
                            erg = erg.Replace("&#xD;&#xA;", System.Environment.NewLine);
                            erg = erg.Replace("&#xA;", System.Environment.NewLine);
                            erg = erg.Replace("''", "'");
                            erg = erg.Trim();
                            // The cleaned text is written back into the Feld object, so the
                            // caller's objects change as well as the database.
                            eingabe.Inhalt = erg;
                        }

                        // An empty string is not null, so a field whose text was cleared is still
                        // written, with an empty value. A field with only a Risiko and no Inhalt
                        // is also written.
                        if (eingabe.Inhalt == null && eingabe.Risiko == null)
                        {
                            continue;
                        }

                        // The new row ID is always MAX + 1, so with a highest existing ID of 41
                        // the row gets 42. On an empty table MAX is NULL, and so is the sum.
                        columns = @"INSERT OR REPLACE INTO Eingabe_Feld_Inhalt (Eingabe_Feld_Inhalt_ID, Eingabe_Feld, ";
                        values = @") VALUES ((Select MAX(Eingabe_Feld_Inhalt_ID) + 1 FROM Eingabe_Feld_Inhalt), @ID, ";
                        // The command is reused across the loop, so parameters are reset for each
                        // field. @ID and @Inhalt are added for every kind, and some cases below
                        // add one more.
                        iCommand.Parameters.Clear();
                        iCommand.Parameters.Add(new SQLiteParameter("@ID", eingabe.ID));
                        iCommand.Parameters.Add(new SQLiteParameter("@Inhalt", eingabe.Inhalt));
                        switch (eingabe.Feldart)
                        {
                            // Date fields also store the display mode as the integer of
                            // DatumUhrzeitEingabeart; GibGefaehrdungsabschaetzung reads it back to
                            // choose between date, time or both.
                            case Feldarten.DatumUhrzeitFeld:
                                iCommand.CommandText = columns + "Inhalt, Uhrzeitanzeige" + values + "@Inhalt, @Uhrzeitanzeige)";
                                iCommand.Parameters.Add(new SQLiteParameter("@Uhrzeitanzeige", (int)eingabe.DatumUhrzeitEingabeart));
                                break;
                            case Feldarten.Textfeld:
                                // The platform newline becomes "<br/>", the reverse of what
                                // GibAlleFelderAsync does when it reads Wert, so multi-line text
                                // survives a save and reload. The @Inhalt value set above is
                                // replaced rather than added a second time.
                                iCommand.Parameters["@Inhalt"].Value = eingabe.Inhalt?.Replace(System.Environment.NewLine, "<br/>");
                                iCommand.CommandText = columns + "Inhalt" + values + "@Inhalt)";
                                break;
                            case Feldarten.Entscheidungsfeld:
                                // Risiko is cast to int? so its numeric value is stored next to
                                // the content text.
                                iCommand.CommandText = columns + "Inhalt, Risiko" + values + "@Inhalt, @Risiko)";
                                iCommand.Parameters.Add(new SQLiteParameter("@Risiko", (int?)eingabe.Risiko));
                                break;
                            default:
                                // All other kinds store only Inhalt, cleaned as above.
                                iCommand.CommandText = columns + "Inhalt" + values + "@Inhalt)";
                                break;
                        }

                        try
                        {
                            int anzahlZeilen = iCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            this.log.Error(ex);
                            throw ex;
                        }
                    }

                    this.log.Info($"Alle Eingaben wurden in Datei {Datei.Name} gespeichert");
                }
            });
        }

        /// <summary>
        /// Speichert alle Einträge der Liste Bemerkungen in der Datenbank ab.
        /// </summary>
        /// <param name="bemerkungen">Liste von Eingaben</param>
        /// <returns>Rückgabeobjekt beinhaltet die Information, ob die Aktion erfolgreich war oder fehlgeschlagen ist.</returns>
        public Task SpeichereBemerkungenAsync(IEnumerable<Eingabe> bemerkungen)
        {
            // Inserts new remark entries, throws on deleted ones, and updates the other entries
            // only when the open file's template version is 54 or higher.
            return Task.Factory.StartNew(() =>
            {
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand iCommand = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    foreach (Eingabe bemerkung in bemerkungen)
                    {
                        // Both the parameters and the text of the shared command are reset. An
                        // empty text is how the check below recognizes that no statement applies
                        // to this entry.
                        iCommand.Parameters.Clear();
                        iCommand.CommandText = string.Empty;
                        switch (bemerkung.Status)
                        {
                            case Stati.Neu:
                                // New entries carry their own Eingabe_ID, group, Sortierung and
                                // remark text from the caller; nothing here generates an ID.
                                iCommand.CommandText = "INSERT INTO Eingabe(Eingabe_ID, Gruppe, Sortierung, Bemerkungen) VALUES (@ID, @Gruppe, @Sortierung, @Bemerkungen)";
                                iCommand.Parameters.Add(new SQLiteParameter("@ID", bemerkung.ID));
                                iCommand.Parameters.Add(new SQLiteParameter("@Gruppe", bemerkung.GruppenID));
                                iCommand.Parameters.Add(new SQLiteParameter("@Sortierung", bemerkung.Sortierung));
                                iCommand.Parameters.Add(new SQLiteParameter("@Bemerkungen", bemerkung.Bemerkungen));
                                break;
                            case Stati.Geloescht:
                                // A deleted entry stops the whole save with NotSupportedException,
                                // after the entries before it in the list were already written.
                                throw new NotSupportedException();
                            default:
                                // Existing remarks are updated for template version 54 and the
                                // templates made from it. For older versions, unchanged entries
                                // produce no statement and are skipped.
                                if (datei.Vorlagenversionsnummer >= 54)
                                {
                                    // The update changes only Bemerkungen and Sortierung of the
                                    // matching Eingabe_ID; group and label stay as stored.
                                    iCommand.CommandText = "UPDATE Eingabe SET Bemerkungen = @Bemerkungen, Sortierung = @Sortierung where Eingabe_ID = @ID";
                                    iCommand.Parameters.Add(new SQLiteParameter("@Bemerkungen", bemerkung.Bemerkungen));
                                    iCommand.Parameters.Add(new SQLiteParameter("@ID", bemerkung.ID));
                                    iCommand.Parameters.Add(new SQLiteParameter("@Sortierung", bemerkung.Sortierung));
                                }

                                break;
                        }

                        if (string.IsNullOrEmpty(iCommand.CommandText))
                        {
                            continue;
                        }

                        try
                        {
                            int anzahlZeilen = iCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            this.log.Error(ex);
                            throw ex;
                        }
                    }

                    this.log.Info($"Alle Bemerkungen wurden in Datei {Datei.Name} gespeichert");
                }
            });
        }

        /// <summary>
        /// Liefert die Beschriftung der Gefährdungspotentiale.
        /// </summary>
        /// <param name="gefaehrdungspotential">Das Gefährdungspotential</param>
        /// <returns>Gefährdung als lesbarer Text.</returns>
        private string GibBeschriftungDerGefaehrdungspotentiale(int gefaehrdungspotential)
        {
            // Maps 0 to 3 to fixed labels, and any other number to an empty string.
            // GefaehrdungspotentialBestimmenAsync passes the highest value it found, or 0 when no
            // row matched.
            string ergebnis = string.Empty;

            switch (gefaehrdungspotential)
            {
                case 0:
                    ergebnis = "kein Eintrag";
                    break;
                case 1:
                    ergebnis = "kein Verdacht";
                    break;
                case 2:
                    ergebnis = "Prüfwert unterschritten";
                    break;
                case 3:
                    ergebnis = "Prüfwert überschritten";
                    break;
            }

            return ergebnis;
        }

        /// <summary>
        /// Liefert die Summe des Gefährdungspannel zurück.
        /// </summary>
        /// <param name="sql">Das SQL-Statement, welches die einzelnen Gefährdungspannels zurückliefert.</param>
        /// <returns>Gefährdung als lesbarer Text.</returns>
        private Task<string> GefaehrdungspotentialBestimmenAsync(string sql)
        {
            // Overload for statements without parameters; it passes an empty list to the full
            // version.
            return this.GefaehrdungspotentialBestimmenAsync(sql, new List<SQLiteParameter>());
        }

        /// <summary>
        /// Liefert die Summe des Gefährdungspannel zurück.
        /// </summary>
        /// <param name="sql">Das SQL-Statement, welches die einzelnen Gefährdungspannels zurückliefert.</param>
        /// <param name="parameter">Die Parameter des SQL-Statements.</param>
        /// <returns>Gefährdung als lesbarer Text.</returns>
        private Task<string> GefaehrdungspotentialBestimmenAsync(string sql, List<SQLiteParameter> parameter)
        {
            // Unlike the other readers, this one does not throw again: a query error is logged and
            // the result stays "Nicht erhoben". A closed connection still makes the task throw.
            return Task.Factory.StartNew(() =>
            {
                string ergebnis = "Nicht erhoben";

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // max starts at 0, so no rows give "kein Eintrag" and negative values never
                    // win. For example, rows with 1, 3 and 2 leave max at 3, which yields
                    // "Prüfwert überschritten".
                    int max = 0;

                    command.CommandText = sql;
                    command.Parameters.AddRange(parameter.ToArray());

                    try
                    {
                        SQLiteDataReader gefaehrdung = command.ExecuteReader();

                        while (gefaehrdung.Read())
                        {
                            // Each row needs a Wert column that Convert.ToInt32 can convert. A
                            // NULL there raises an exception, which ends in the catch below with
                            // "Nicht erhoben".
                            int sqlrueck = Convert.ToInt32(gefaehrdung["Wert"]);

                            if (max < sqlrueck)
                            {
                                max = sqlrueck;
                            }
                        }

                        gefaehrdung.Close();

                        // Only the maximum is turned into text; which rows or names produced it is
                        // not kept.
                        ergebnis = this.GibBeschriftungDerGefaehrdungspotentiale(max);
                    }
                    catch (Exception exc)
                    {
                        this.log.Error(exc);
                    }
                }

                return ergebnis;
            });
        }

        /// <summary>
        /// Legt für jeden Wert einen SQL-Parameter an und liefert die Liste der Parameternamen.
        /// </summary>
        /// <param name="werte">Die Werte</param>
        /// <param name="parameter">Die Liste, in die die Parameter eingefügt werden.</param>
        /// <returns>Die Parameternamen, durch Komma getrennt.</returns>
        private static string ErstelleParameterliste(IEnumerable<string> werte, List<SQLiteParameter> parameter)
        {
            // Names continue from the list's current Count, so the names stay unique across calls:
            // two values on an empty list give "@Name0, @Name1", and a later value on that list
            // gets "@Name2".
            var namen = new List<string>();
            foreach (string wert in werte)
            {
                string name = "@Name" + parameter.Count;
                parameter.Add(new SQLiteParameter(name, wert));
                namen.Add(name);
            }

            // An empty sequence returns an empty string, and the callers then build IN (), which
            // SQLite accepts and which matches no row, so the result is "kein Eintrag".
            return string.Join(", ", namen);
        }

        /// <summary>
        /// Liefert das Gefährdungspotential mit Hilfe der Branchenliste zurück.
        /// </summary>
        /// <param name="branchen">Liste von Branchen</param>
        /// <param name="pfad">Betrachtungspfad</param>
        /// <returns>Gefährdung als lesbarer Text.</returns>
        public Task<string> GibBranchengefaehrdungspotentialAsync(IEnumerable<string> branchen, Pfade pfad)
        {
            // The statement and its parameters are built on the calling thread; only the query and
            // the reduction run in the task.
            string sql = string.Empty;
            var parameter = new List<SQLiteParameter>();
            // In the Boden statement each parameter name appears three times; a named parameter is
            // bound once and serves every occurrence.
            string namen = ErstelleParameterliste(branchen, parameter);
            // For Boden, each of the three UNION branches keeps only one value, 1, 2 or 3, and
            // UNION removes duplicates, so at most three rows reach the maximum. Other paths take
            // every positive value of the column for that path.
            if (pfad == Pfade.Boden)
            {
                sql = @"SELECT DISTINCT GefaehrdungBoden AS Wert
                                FROM Branche
                                WHERE Branche.Name IN (" + namen + @")
                                AND GefaehrdungBoden = 1
                                UNION SELECT DISTINCT GefaehrdungBoden AS Wert
                                FROM Branche
                                WHERE Branche.Name IN (" + namen + @" )
                                AND GefaehrdungBoden = 2
                                UNION SELECT DISTINCT GefaehrdungBoden AS Wert
                                FROM Branche
                                WHERE Branche.Name IN (" + namen + @" )
                                AND GefaehrdungBoden = 3;";
            }
            else
            {
                // The column name is "Gefaehrdung" plus the enum name in lower case, for example
                // "Gefaehrdungluft" for a value named Luft. SQLite column names are
                // case-insensitive, so this matches GefaehrdungLuft.
                sql = @"SELECT DISTINCT Gefaehrdung" + pfad.ToString().ToLower() + @" AS Wert
                                FROM Branche
                                WHERE Branche.Name IN (" + namen + @")
                                AND Gefaehrdung" + pfad.ToString().ToLower() + @" > 0;";
            }

            return this.GefaehrdungspotentialBestimmenAsync(sql, parameter);
        }

        /// <summary>
        /// Liefert das Gefährdungspotential mit Hilfe der Abfallarten zurück.
        /// </summary>
        /// <param name="abfallarten">Liste von Abfallarten</param>
        /// <returns>Gefährdung als lesbarer Text.</returns>
        public Task<string> GibAbfallartengefaehrdungspotentialAsync(IEnumerable<string> abfallarten)
        {
            // Abfallart has one Gefaehrdung_Wert column, so there is no path. Every distinct value
            // of the listed kinds is read, zeros included, and zeros cannot raise the maximum
            // above 0.
            var parameter = new List<SQLiteParameter>();
            string sql = @"SELECT DISTINCT Gefaehrdung_Wert AS Wert
                                FROM Abfallart
                                WHERE Abfallart.Name IN (" + ErstelleParameterliste(abfallarten, parameter) + @")";

            return this.GefaehrdungspotentialBestimmenAsync(sql, parameter);
        }

        /// <summary>
        /// Liefert das Gefährdungspotential mit Hilfe der Schadstoffe zurück.
        /// </summary>
        /// <param name="schadstoffe">Liste von Schadstoffen</param>
        /// <param name="pfad">Betrachtungspfad.</param>
        /// <returns>Gefährdung als lesbarer Text.</returns>
        public Task<string> GibSchadstoffegefaehrdungspotentialAsync(IEnumerable<string> schadstoffe, Pfade pfad)
        {
            // Same construction as GibBranchengefaehrdungspotentialAsync, on the Schadstoff table
            // and its per-path columns.
            string sql = string.Empty;
            var parameter = new List<SQLiteParameter>();
            string namen = ErstelleParameterliste(schadstoffe, parameter);
            if (pfad == Pfade.Boden)
            {
                sql = @"SELECT DISTINCT GefaehrdungBoden AS Wert
                                FROM Schadstoff
                                WHERE Schadstoff.Name IN (" + namen + @")
                                AND GefaehrdungBoden = 1
                                UNION SELECT DISTINCT GefaehrdungBoden AS Wert
                                FROM Schadstoff
                                WHERE Schadstoff.Name IN (" + namen + @")
                                AND GefaehrdungBoden = 2
                                UNION SELECT DISTINCT GefaehrdungBoden AS Wert
                                FROM Schadstoff
                                WHERE Schadstoff.Name IN (" + namen + @")
                                AND GefaehrdungBoden = 3;";
            }
            else
            {
                sql = @"SELECT DISTINCT Gefaehrdung" + pfad.ToString().ToLower() + @" AS Wert
                                FROM Schadstoff
                                WHERE Schadstoff.Name IN (" + namen + @")
                                AND Gefaehrdung" + pfad.ToString().ToLower() + @" > 0;";
            }

            return this.GefaehrdungspotentialBestimmenAsync(sql, parameter);
        }

        /// <summary>
        /// Liefert alle vorhanden Abfallarten als Enumerable zurück.
        /// </summary>
        /// <returns>Liste von Abfallarten</returns>
        public Task<IObservableCollection<Abfallart>> GibAbfallartenAsync()
        {
            // Returns a Caliburn.Micro BindableCollection. Every item is marked Aktuell, which
            // SpeicherAbfallartenAsync skips until the caller changes the item's Status.
            return Task.Factory.StartNew(() =>
            {
                IObservableCollection<Abfallart> gespeicherteAbfallarten = new BindableCollection<Abfallart>();

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // ROWID is exposed as ID, and SpeicherAbfallartenAsync uses that same ROWID to
                    // update or delete the row.
                    command.CommandText = "SELECT ROWID as ID, Name, Gefaehrdung_Wert, Sortierung FROM Abfallart ORDER BY Sortierung ASC;";

                    try
                    {
                        SQLiteDataReader abfallarten = command.ExecuteReader();

                        while (abfallarten.Read())
                        {
                            // The integer cast to Gefaehrdungspotentiale does not check the range,
                            // so any stored integer is passed through as it is.
                            Abfallart abfallart = new Abfallart()
                            {
                                ID = abfallarten["ID"].ToString(),
                                Name = abfallarten["Name"].ToString(),
                                Gefaehrdung = (Gefaehrdungspotentiale)Convert.ToInt32(abfallarten["Gefaehrdung_Wert"]),
                                Sortierung = Convert.ToInt32(abfallarten["Sortierung"]),
                                Status = Stati.Aktuell
                            };

                            gespeicherteAbfallarten.Add(abfallart);
                        }

                        abfallarten.Close();
                    }
                    catch (Exception exc)
                    {
                        this.log.Error(exc);
                        throw exc;
                    }
                }

                return gespeicherteAbfallarten;
            });
        }

        /// <summary>
        /// Liefert alle vorhanden Branchen als Enumerable zurück.
        /// </summary>
        /// <returns>Liste von Branchen</returns>
        public Task<IObservableCollection<Branche>> GibBranchenAsync()
        {
            // Like GibAbfallartenAsync, but each industry carries five hazard columns, one per
            // path, each cast to Gefaehrdungspotentiale without a range check.
            return Task.Factory.StartNew(() =>
            {
                IObservableCollection<Branche> gespeicherteBranchen = new BindableCollection<Branche>();

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // LanmevexBranche is not selected, so the returned objects do not carry it;
                    // SpeicherBranchenAsync sets it to 0 for new rows.
                    command.CommandText = "SELECT ROWID as ID, Name, GefaehrdungBoden, GefaehrdungGrundwasser, GefaehrdungOWHumantox, GefaehrdungOWOekotox, GefaehrdungLuft, Sortierung FROM Branche ORDER BY Sortierung ASC;";

                    try
                    {
                        SQLiteDataReader branchen = command.ExecuteReader();

                        while (branchen.Read())
                        {
                            Branche branche = new Branche()
                            {
                                ID = branchen["ID"].ToString(),
                                Name = branchen["Name"].ToString(),
                                GefaehrdungBoden = (Gefaehrdungspotentiale)Convert.ToInt32(branchen["GefaehrdungBoden"]),
                                GefaehrdungGrundwasser = (Gefaehrdungspotentiale)Convert.ToInt32(branchen["GefaehrdungGrundwasser"]),
                                GefaehrdungOWHumantox = (Gefaehrdungspotentiale)Convert.ToInt32(branchen["GefaehrdungOWHumantox"]),
                                GefaehrdungOWOekotox = (Gefaehrdungspotentiale)Convert.ToInt32(branchen["GefaehrdungOWOekotox"]),
                                GefaehrdungLuft = (Gefaehrdungspotentiale)Convert.ToInt32(branchen["GefaehrdungLuft"]),
                                Sortierung = Convert.ToInt32(branchen["Sortierung"]),
                                Status = Stati.Aktuell
                            };

                            gespeicherteBranchen.Add(branche);
                        }

                        branchen.Close();
                    }
                    catch (Exception exc)
                    {
                        this.log.Error(exc);
                        throw exc;
                    }
                }

                return gespeicherteBranchen;
            });
        }

        /// <summary>
        /// Liefert alle vorhanden Schadstoffe als IObservableCollection zurück.
        /// </summary>
        /// <returns>Liste von Schadstoffe</returns>
        public Task<IObservableCollection<Schadstoff>> GibSchadstoffeAsync()
        {
            // Same pattern as GibBranchenAsync, on the Schadstoff table with the same five
            // per-path hazard columns.
            return Task.Factory.StartNew(() =>
            {
                IObservableCollection<Schadstoff> gespeicherteSchadstoffe = new BindableCollection<Schadstoff>();

                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    command.CommandText = "SELECT ROWID as ID, Name, GefaehrdungBoden, GefaehrdungGrundwasser, GefaehrdungOWHumantox, GefaehrdungOWOekotox, GefaehrdungLuft, Sortierung FROM Schadstoff ORDER BY Sortierung ASC";

                    try
                    {
                        SQLiteDataReader schadstoffe = command.ExecuteReader();

                        while (schadstoffe.Read())
                        {
                            // As with industries, each item is marked Aktuell so that
                            // SpeicherSchadstoffeAsync skips it until its Status changes.
                            Schadstoff schadstoff = new Schadstoff()
                            {
                                ID = schadstoffe["ID"].ToString(),
                                Name = schadstoffe["Name"].ToString(),
                                GefaehrdungBoden = (Gefaehrdungspotentiale)Convert.ToInt32(schadstoffe["GefaehrdungBoden"]),
                                GefaehrdungGrundwasser = (Gefaehrdungspotentiale)Convert.ToInt32(schadstoffe["GefaehrdungGrundwasser"]),
                                GefaehrdungOWHumantox = (Gefaehrdungspotentiale)Convert.ToInt32(schadstoffe["GefaehrdungOWHumantox"]),
                                GefaehrdungOWOekotox = (Gefaehrdungspotentiale)Convert.ToInt32(schadstoffe["GefaehrdungOWOekotox"]),
                                GefaehrdungLuft = (Gefaehrdungspotentiale)Convert.ToInt32(schadstoffe["GefaehrdungLuft"]),
                                Sortierung = Convert.ToInt32(schadstoffe["Sortierung"]),
                                Status = Stati.Aktuell
                            };

                            gespeicherteSchadstoffe.Add(schadstoff);
                        }

                        schadstoffe.Close();
                    }
                    catch (Exception exc)
                    {
                        this.log.Error(exc);
                        throw exc;
                    }
                }

                return gespeicherteSchadstoffe;
            });
        }

        /// <summary>
        /// Speichert die Abfallarten in der DEBS
        /// </summary>
        /// <param name="abfallarten">Liste der Abfallarten</param>
        /// <returns>Gibt an, ob der Vorgang erfolgreich durchgeführt wurde.</returns>
        public Task<bool> SpeicherAbfallartenAsync(IObservableCollection<Abfallart> abfallarten)
        {
            // Each item's Status becomes one statement: Neu inserts, Geloescht deletes by ROWID,
            // and Geaendert updates by ROWID. The result is true whenever no exception occurs.
            return Task.Factory.StartNew(() =>
            {
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                // The row count is overwritten for each statement and never returned, so an update
                // or delete that matched no row still ends in true.
                int anzahlZeilen = 0;

                foreach (var abfallart in abfallarten)
                {
                    // A new command for each item keeps one item's parameters out of the next
                    // item's statement.
                    using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                    {
                        // A status other than new, deleted or changed leaves the command text
                        // empty, and the item is skipped.
                        switch (abfallart.Status)
                        {
                            case Stati.Neu:
                                // SQLite assigns the ROWID of the new row. The item's ID and
                                // Status are not changed afterward.
                                command.CommandText = "INSERT INTO Abfallart (Name, Gefaehrdung_Wert, Sortierung) VALUES (@AbfallbeschreibungText, @Gefaehrdung, @sortierung)";
                                command.Parameters.Add(new SQLiteParameter("@AbfallbeschreibungText", abfallart.Name));
                                command.Parameters.Add(new SQLiteParameter("@Gefaehrdung", abfallart.Gefaehrdung));
                                command.Parameters.Add(new SQLiteParameter("@sortierung", abfallart.Sortierung));
                                break;
                            case Stati.Geloescht:
                                command.CommandText = "DELETE FROM Abfallart where ROWID = @ID";
                                // The ID is the ROWID read as a string by GibAbfallartenAsync.
                                command.Parameters.Add(new SQLiteParameter("@ID", abfallart.ID));
                                break;
                            case Stati.Geaendert:
                                command.CommandText = "UPDATE Abfallart set Name = @AbfallbeschreibungText, Gefaehrdung_Wert = @Gefaehrdung, Sortierung = @sortierung where ROWID = @ID";
                                command.Parameters.Add(new SQLiteParameter("@AbfallbeschreibungText", abfallart.Name));
                                command.Parameters.Add(new SQLiteParameter("@Gefaehrdung", abfallart.Gefaehrdung));
                                command.Parameters.Add(new SQLiteParameter("@sortierung", abfallart.Sortierung));
                                command.Parameters.Add(new SQLiteParameter("@ID", abfallart.ID));
                                break;
                        }

                        if (string.IsNullOrEmpty(command.CommandText))
                        {
                            continue;
                        }

                        try
                        {
                            anzahlZeilen = command.ExecuteNonQuery();
                        }
                        catch (Exception exc)
                        {
                            this.log.Error(exc);
                            throw exc;
                        }
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Speichert die Branchen in der DEBS
        /// </summary>
        /// <param name="branchen">Liste der Branchen</param>
        /// <returns>Gibt an, ob der Vorgang erfolgreich durchgeführt wurde.</returns>
        public Task<bool> SpeicherBranchenAsync(IObservableCollection<Branche> branchen)
        {
            // Same pattern as SpeicherAbfallartenAsync, with the five per-path hazard columns of
            // Branche.
            return Task.Factory.StartNew(() =>
            {
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                int anzahlZeilen = 0;

                foreach (var branche in branchen)
                {
                    using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                    {
                        switch (branche.Status)
                        {
                            case Stati.Neu:
                                // Industries added here always get LanmevexBranche = 0.
                                command.CommandText = "INSERT INTO Branche (Name, GefaehrdungBoden, GefaehrdungGrundwasser, GefaehrdungOWHumantox, GefaehrdungOWOekotox, GefaehrdungLuft, Sortierung, LanmevexBranche) VALUES (@Branchenbezeichnung, @GefaehrdungB, @GefaehrdungG, @GefaehrdungOH, @GefaehrdungOO, @GefaehrdungL, @Sortierung, 0)";
                                // The name goes into @Branchenbezeichnung, and each hazard enum
                                // into its own parameter in the order of the column list above.
                                command.Parameters.Add(new SQLiteParameter("@Branchenbezeichnung", branche.Name));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungB", branche.GefaehrdungBoden));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungG", branche.GefaehrdungGrundwasser));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOH", branche.GefaehrdungOWHumantox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOO", branche.GefaehrdungOWOekotox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungL", branche.GefaehrdungLuft));
                                command.Parameters.Add(new SQLiteParameter("@Sortierung", branche.Sortierung));
                                break;
                            case Stati.Geloescht:
                                // Deletes by the ROWID that GibBranchenAsync exposed as ID.
                                command.CommandText = "DELETE FROM Branche where ROWID = @ID";
                                command.Parameters.Add(new SQLiteParameter("@ID", branche.ID));
                                break;
                            case Stati.Geaendert:
                                command.CommandText = "UPDATE Branche set Name = @Branchenbezeichnung, GefaehrdungBoden = @GefaehrdungB, GefaehrdungGrundwasser = @GefaehrdungG, GefaehrdungOWHumantox = @GefaehrdungOH, GefaehrdungOWOekotox = @GefaehrdungOO, GefaehrdungLuft = @GefaehrdungL, Sortierung = @Sortierung where ROWID = @ID";
                                command.Parameters.Add(new SQLiteParameter("@Branchenbezeichnung", branche.Name));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungB", branche.GefaehrdungBoden));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungG", branche.GefaehrdungGrundwasser));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOH", branche.GefaehrdungOWHumantox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOO", branche.GefaehrdungOWOekotox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungL", branche.GefaehrdungLuft));
                                command.Parameters.Add(new SQLiteParameter("@Sortierung", branche.Sortierung));
                                command.Parameters.Add(new SQLiteParameter("@ID", branche.ID));
                                break;
                        }

                        if (string.IsNullOrEmpty(command.CommandText))
                        {
                            continue;
                        }

                        try
                        {
                            anzahlZeilen = command.ExecuteNonQuery();
                        }
                        catch (Exception exc)
                        {
                            this.log.Error(exc);
                            throw exc;
                        }
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Speichert die Schadstoffe in der DEBS
        /// </summary>
        /// <param name="schadstoffe">Liste der Schadstoffe</param>
        /// <returns>Gibt an, ob der Vorgang erfolgreich durchgeführt wurde.</returns>
        public Task<bool> SpeicherSchadstoffeAsync(IObservableCollection<Schadstoff> schadstoffe)
        {
            // Same pattern as SpeicherBranchenAsync, on the Schadstoff table, without a
            // LanmevexBranche column.
            return Task.Factory.StartNew(() =>
            {
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                int anzahlZeilen = 0;

                foreach (var schadstoff in schadstoffe)
                {
                    using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                    {
                        switch (schadstoff.Status)
                        {
                            case Stati.Neu:
                                // The parameter @SchadstoffID carries the item's Name, not its ID,
                                // and fills the Name column.
                                command.CommandText = "INSERT INTO Schadstoff (Name, GefaehrdungBoden, GefaehrdungGrundwasser, GefaehrdungOWHumantox, GefaehrdungOWOekotox, GefaehrdungLuft, Sortierung) VALUES (@SchadstoffID, @GefaehrdungBoden, @GefaehrdungGrundwasser, @GefaehrdungOWHumantox, @GefaehrdungOWOekotox, @GefaehrdungLuft, @sortierung)";
                                command.Parameters.Add(new SQLiteParameter("@SchadstoffID", schadstoff.Name));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungBoden", schadstoff.GefaehrdungBoden));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungGrundwasser", schadstoff.GefaehrdungGrundwasser));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOWHumantox", schadstoff.GefaehrdungOWHumantox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOWOekotox", schadstoff.GefaehrdungOWOekotox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungLuft", schadstoff.GefaehrdungLuft));
                                command.Parameters.Add(new SQLiteParameter("@sortierung", schadstoff.Sortierung));
                                break;
                            case Stati.Geloescht:
                                // Deletes by the ROWID that GibSchadstoffeAsync exposed as ID.
                                command.CommandText = "DELETE FROM Schadstoff where ROWID = @ID";
                                command.Parameters.Add(new SQLiteParameter("@ID", schadstoff.ID));
                                break;
                            case Stati.Geaendert:
                                command.CommandText = "UPDATE Schadstoff set Name = @SchadstoffID, GefaehrdungBoden = @GefaehrdungBoden, GefaehrdungGrundwasser = @GefaehrdungGrundwasser, GefaehrdungOWHumantox = @GefaehrdungOWHumantox, GefaehrdungOWOekotox = @GefaehrdungOWOekotox, GefaehrdungLuft = @GefaehrdungLuft, Sortierung = @sortierung where ROWID = @ID";
                                command.Parameters.Add(new SQLiteParameter("@SchadstoffID", schadstoff.Name));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungBoden", schadstoff.GefaehrdungBoden));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungGrundwasser", schadstoff.GefaehrdungGrundwasser));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOWHumantox", schadstoff.GefaehrdungOWHumantox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungOWOekotox", schadstoff.GefaehrdungOWOekotox));
                                command.Parameters.Add(new SQLiteParameter("@GefaehrdungLuft", schadstoff.GefaehrdungLuft));
                                command.Parameters.Add(new SQLiteParameter("@sortierung", schadstoff.Sortierung));
                                command.Parameters.Add(new SQLiteParameter("@ID", schadstoff.ID));
                                break;
                        }

                        if (string.IsNullOrEmpty(command.CommandText))
                        {
                            continue;
                        }

                        try
                        {
                            anzahlZeilen = command.ExecuteNonQuery();
                        }
                        catch (Exception exc)
                        {
                            this.log.Error(exc);
                            throw exc;
                        }
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Speichert die Vorlage in die aktuelle DEBS-Datei
        /// </summary>
        /// <param name="vorlage">Die Vorlage, die gespeichert werden soll.</param>
        /// <returns>Gibt an, ob der Vorgang erfolgreich durchgeführt wurde.</returns>
        public Task<bool> SpeicherVorlageAsync(Vorlage vorlage)
        {
            // Writes the template's version, its distribution date and the order of changed tabs.
            // There is no try block, so a failing statement faults the task without a log entry.
            return Task.Factory.StartNew(() =>
            {
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // Vorlage updaten
                    command.CommandText = "UPDATE Einstellung SET Wert = @Wert WHERE Name = 'Version'";
                    // The version is stored as text; DateiOeffnen reads it back with int.Parse, so
                    // it must be a whole number.
                    command.Parameters.Add(new SQLiteParameter("@Wert", Convert.ToString(vorlage.Version)));
                    command.ExecuteNonQuery();

                    command.Parameters.Clear();
                    command.CommandText = "UPDATE Einstellung SET Wert = @Wert WHERE Name = 'Verteilungsdatum'";
                    // The distribution date is written in the invariant culture, which DateiOeffnen
                    // parses it with.
                    command.Parameters.Add(new SQLiteParameter("@Wert", Convert.ToString(vorlage.Verteilungsdatum, CultureInfo.InvariantCulture)));
                    command.ExecuteNonQuery();

                    // Only tabs with Status Geaendert are written, matched by Name, and only their
                    // Sortierung changes; their Status is left as it is.
                    foreach (EingabeTab tab in vorlage.Tabs.Where(a => a.Status == Stati.Geaendert))
                    {
                        command.Parameters.Clear();
                        command.CommandText = "UPDATE Tab SET Sortierung = @Sortierung WHERE Name = @Name";
                        command.Parameters.Add(new SQLiteParameter("@Sortierung", tab.Sortierung));
                        command.Parameters.Add(new SQLiteParameter("@Name", tab.Name));
                        command.ExecuteNonQuery();
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Erstellt eine neue Vorlage auf Basis einer Vorlage
        /// </summary>
        /// <param name="datei">Name der Vorlage, die kopiert werden soll.</param>
        /// <returns>Gibt den Pfad der neuen Datei zurück</returns>
        public string ErstelleNeueVorlageAufBasisEinerVorlage(string datei)
        {
            // Copies a template to a new name with the next version number and stamps the copy. It
            // opens the source to read its version and folder, closes it, copies the file, opens
            // the copy, updates three settings and closes the copy again.
            string ergebnis = string.Empty;

            // Opening the source also runs the GespeichertAm insert in DateiOeffnen when that
            // setting is missing, so this step can write to the source file.
            if (this.DateiOeffnen(datei))
            {
                // For example, a source of version 54 gives a copy of version 55, used both in the
                // new file name and in its Version setting.
                int vorlagenversionsnummer = this.Datei.Vorlagenversionsnummer + 1;
                string pfad = this.Datei.Pfad;
                // Closing releases the shared connection, so that DateiOeffnen can open the copy
                // on it after File.Copy.
                this.DateiSchliessen();

                // The new name comes from a resource format filled with the new number and the
                // current local time, formatted by another resource; the folder is the source's
                // folder.
                ergebnis = Path.Combine(pfad, string.Format(Resources.DataAccess_ErstelleNeueVorlageAufBasisEinerVorlage_Name, vorlagenversionsnummer, DateTime.Now.ToString(Resources.DataAccess_ErstelleNeueVorlageAufBasisEinerVorlage_Datetime)));

                try
                {
                    // File.Copy without the overwrite flag throws if the target already exists.
                    // The exception is logged and thrown again while no file is open.
                    File.Copy(datei, ergebnis);
                }
                catch (Exception ausnahme)
                {
                    this.log.Error(ausnahme);
                    throw ausnahme;
                }

                // The result of this open is not checked. The copy exists at this point because
                // File.Copy succeeded.
                this.DateiOeffnen(ergebnis);

                // One UTC instant is used for both GespeichertAm and Verteilungsdatum.
                DateTime jetzt = DateTime.UtcNow;

                // Each update must change exactly one row. A missing or duplicated setting makes
                // the count differ from 1, and the method throws with the copy still open and the
                // earlier settings already written.
                if (SQLiteDAL.ExecuteNonQuery("UPDATE Einstellung SET Wert = '" + jetzt.ToString(CultureInfo.InvariantCulture) + "' WHERE Name = 'GespeichertAm' COLLATE NOCASE") != 1)
                {
                    var ausnahme = new Exception(Resources.DataAccess_ErstelleNeueVorlageAufBasisEinerVorlage_GespeichertAm);
                    this.log.Error(ausnahme);
                    throw ausnahme;
                }

                // Verteilungsdatum is written in the sortable "s" pattern, while GespeichertAm
                // uses the invariant default pattern; DateiOeffnen parses both with the invariant
                // culture.
                if (SQLiteDAL.ExecuteNonQuery("UPDATE Einstellung SET Wert = '" + jetzt.ToString(@"s", CultureInfo.InvariantCulture) + "' WHERE Name = 'Verteilungsdatum' COLLATE NOCASE") != 1)
                {
                    var ausnahme = new Exception(Resources.DataAccess_ErstelleNeueVorlageAufBasisEinerVorlage_Verteilungsdatum);
                    this.log.Error(ausnahme);
                    throw ausnahme;
                }

                // The version number is written as plain digits, the form that int.Parse in
                // DateiOeffnen expects.
                if (SQLiteDAL.ExecuteNonQuery("UPDATE Einstellung SET Wert = '" + vorlagenversionsnummer.ToString() + "' WHERE Name = 'Version' COLLATE NOCASE") != 1)
                {
                    var ausnahme = new Exception(Resources.DataAccess_ErstelleNeueVorlageAufBasisEinerVorlage_Version);
                    this.log.Error(ausnahme);
                    throw ausnahme;
                }

                // The copy is closed again, so after a successful return no file is open and the
                // returned path names the new file.
                this.DateiSchliessen();
            }
            else
            {
                // The text is the message DateiOeffnen set for the missing file.
                throw new Exception(this.LetzterFehler);
            }

            return ergebnis;
        }

        /// <summary>
        /// Liefert den Inhalt der fachlichen Hilfe
        /// </summary>
        /// <param name="istImDesignModus">Design-Modus?</param>
        /// <returns>Die fachliche Hilfe</returns>
        public Hilfe.FachlicheHilfe GibFachlicheHilfe(bool istImDesignModus)
        {
            // Builds the help tree either from generated placeholder content in design mode, or
            // from one joined query of tabs, groups and help entries.
            Hilfe.FachlicheHilfe ergebnis = new Hilfe.FachlicheHilfe();
            List<Hilfe.EingabeTab> abschnitte = ergebnis.Abschnitte;

            this.log.Info(string.Format(@"{0}(istImDesignModus = {1})", nameof(GibFachlicheHilfe), istImDesignModus));

            if (istImDesignModus)
            {
                abschnitte.Add(new Hilfe.EingabeTab() { ID = Guid.NewGuid().ToString(), Titel = @"Branchen", Gruppen = new List<Hilfe.Eingabegruppe>() });
                // Design mode needs no open file. It fills two sections, the first with one group
                // and the second with three, each group with 5 to 8 entries.
                this.GeneriereTabInhaltZuFachlicheHilfeAsync(abschnitte[0], 1);

                abschnitte.Add(new Hilfe.EingabeTab() { ID = Guid.NewGuid().ToString(), Titel = @"Pfade", Gruppen = new List<Hilfe.Eingabegruppe>() });
                this.GeneriereTabInhaltZuFachlicheHilfeAsync(abschnitte[1], 3);

                ergebnis.GEFAVersion = @"1.9.9";
                ergebnis.Vorlagenversion = @"GEFA.DEBS-49 (geölt) (01.06.2011)";
            }
            else
            {
                // Only the database path requires an open file.
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // Both version texts come from this instance's state: the version read in the
                    // constructor and the display text built by DateiOeffnen.
                    ergebnis.GEFAVersion = this.GEFAVersion;
                    ergebnis.Vorlagenversion = this.Datei.Vorlagenversion;

                    // Inner joins drop tabs without groups and groups without help entries. The
                    // sort by tab, group and entry, with row ids as tie-breakers, keeps all rows
                    // of a tab and of a group next to each other, which the loop relies on.
                    command.CommandText = @"SELECT 
                                        tab.Rowid AS _id,
                                        tab.Name as _tob,
                                        tab.Titel as _tol,
                                        gruppe.Rowid AS _roupid,
                                        gruppe.Name AS _rouptitle,
                                        gruppe.NameAnzeigen,
                                        eingabehilfe.Rowid AS _uebersetzungid,
                                        eingabehilfe.Beschriftung,
                                        eingabehilfe.Hilfe
                                        FROM Tab AS tab
                                        JOIN Gruppe AS gruppe
                                        ON tab.Name = gruppe.Tab
                                        JOIN Eingabehilfe AS eingabehilfe
                                        ON gruppe.Name = eingabehilfe.EingabeGruppe ORDER BY tab.Sortierung, _id, gruppe.Sortierung, _roupid, eingabehilfe.Sortierung;";

                    try
                    {
                        SQLiteDataReader reader = command.ExecuteReader();

                        // tabid and gruppenid hold the IDs seen last, and a new object starts only
                        // when the ID changes. For example, rows (T1,G1,E1), (T1,G1,E2),
                        // (T1,G2,E3) give one tab whose group G1 holds two entries and G2 holds
                        // one.
                        string tabid = null;
                        string gruppenid = null;
                        Hilfe.EingabeTab tab = null;
                        Hilfe.Eingabegruppe gruppe = null;

                        while (reader.Read())
                        {
                            if (reader["_id"].ToString() != tabid)
                            {
                                tabid = reader["_id"].ToString();

                                tab = new Hilfe.EingabeTab()
                                {
                                    ID = reader["_id"].ToString(),
                                    Titel = reader["_tol"].ToString(),
                                    Gruppen = new List<Hilfe.Eingabegruppe>()
                                };

                                abschnitte.Add(tab);
                            }

                            // The group ID is compared on its own, without the tab, which is
                            // enough because row ids are unique within the Gruppe table.
                            if (reader["_roupid"].ToString() != gruppenid)
                            {
                                gruppenid = reader["_roupid"].ToString();

                                gruppe = new Hilfe.Eingabegruppe()
                                {
                                    ID = reader["_roupid"].ToString(),
                                    Name = reader["_rouptitle"].ToString(),
                                    NameAnzeigen = Convert.ToBoolean(reader["NameAnzeigen"]),
                                    Eingabehilfen = new List<Hilfe.Eingabe>()
                                };

                                tab.Gruppen.Add(gruppe);
                            }

                            // Every help entry is visible, and its label gets a trailing colon
                            // like the labels in GibAlleEingabenAsync.
                            gruppe.Eingabehilfen.Add(new Hilfe.Eingabe()
                            {
                                ID = reader["_uebersetzungid"].ToString(),
                                Beschriftung = reader["Beschriftung"].ToString() + ":",
                                Hilfe = reader["Hilfe"].ToString(),
                                Sichtbar = true
                            });
                        }

                        reader.Close();
                        this.log.Info(@"Fachliche Hilfe aus der Datenbank gelesen");
                    }
                    catch (Exception ausnahme)
                    {
                        this.log.Error(ausnahme);
                        throw ausnahme;
                    }
                }
            }

            return ergebnis;
        }

        /// <summary>
        /// Generiert die Inhalte zur fachlichen Hilde
        /// </summary>
        /// <param name="abschnitt">Die Referenz des Abschnitts</param>
        /// <param name="anzahlGruppen">Die Anzahl der Gruppen pro Tab</param>
        private void GeneriereTabInhaltZuFachlicheHilfeAsync(Hilfe.EingabeTab abschnitt, int anzahlGruppen)
        {
            // Despite its name, this method runs synchronously. It fills the given section in
            // place with anzahlGruppen groups.
            Random rand = new Random();
            for (int gruppencount = 1; gruppencount <= anzahlGruppen; gruppencount++)
            {
                // NameAnzeigen is false only for a fourth group; the calls in this class ask for
                // at most three, so every generated group shows its name.
                abschnitt.Gruppen.Add(new Hilfe.Eingabegruppe()
                {
                    ID = Guid.NewGuid().ToString(),
                    Name = string.Format(@"Gruppe {0} von {1}", gruppencount, abschnitt.Titel),
                    NameAnzeigen = gruppencount == 4 ? false : true,
                    Eingabehilfen = new List<Hilfe.Eingabe>()
                });

                // Gruppen[gruppencount - 1] is the group just added, because the section starts
                // with an empty list. rand.Next(5, 9) gives 5 to 8 entries.
                this.GeneriereGruppeZuFachlicheHilfeAsync(abschnitt.Gruppen[gruppencount - 1], rand.Next(5, 9));
            }
        }

        /// <summary>
        /// Generiert die Inhalte zur fachlichen Hilde
        /// </summary>
        /// <param name="gruppen">Die Referenz der Gruppe</param>
        /// <param name="anzahlEintraege">Die Anzahl der Eingabefelder pro Tab</param>
        private void GeneriereGruppeZuFachlicheHilfeAsync(Hilfe.Eingabegruppe gruppen, int anzahlEintraege)
        {
            // Entries are numbered from 1, and each help text contains the entry number and the
            // group name.
            for (int e = 1; e <= anzahlEintraege; e++)
            {
                gruppen.Eingabehilfen.Add(new Hilfe.Eingabe()
                {
                    ID = Guid.NewGuid().ToString(),
                    Beschriftung = string.Format(@"Eintrag {0}", e),
                    Hilfe = string.Format(@"{0}. Aenean massa. Cum sociis natoque penatibus et magnis dis parturient montes, nascetur ridiculus mus. Donec quam felis, ultricies nec, pellentesque eu, "
                                           + @"pretium quis, sem. {1}", e, gruppen.Name)
                });
            }
        }

        /// <summary>
        /// Liefert den Inhalt des Gefährdungsabschätzung zurück
        /// </summary>
        /// <param name="istImDesignModus">Design-Modus?</param>
        /// <returns>Gefährdungsabschätzung</returns>
        public Gutachten.Gefaehrdungsabschaetzung GibGefaehrdungsabschaetzung(bool istImDesignModus)
        {
            // Builds the report tree of tabs, groups, inputs and fields with their stored content,
            // either from a four-level joined query or, in design mode, from generated content.
            Gutachten.Gefaehrdungsabschaetzung ergebnis = new Gutachten.Gefaehrdungsabschaetzung();
            List<Gutachten.EingabeTab> abschnitte = ergebnis.Abschnitte;

            this.log.Info(string.Format(@"{0}(istImDesignModus = {1})", nameof(GibGefaehrdungsabschaetzung), istImDesignModus));

            if (istImDesignModus)
            {
                abschnitte.Add(new Gutachten.EingabeTab() { ID = Guid.NewGuid().ToString(), Titel = @"Branchen", Gruppen = new List<Gutachten.Eingabegruppe>() });
                // Design mode makes two sections with three groups each, 10 to 13 inputs per group
                // and 3 or 4 fields per input.
                this.GeneriereTabInhaltZuGefaehrdungsabschaetzungAsync(abschnitte[0], 3);

                abschnitte.Add(new Gutachten.EingabeTab() { ID = Guid.NewGuid().ToString(), Titel = @"Risikoermittlung", Gruppen = new List<Gutachten.Eingabegruppe>() });
                this.GeneriereTabInhaltZuGefaehrdungsabschaetzungAsync(abschnitte[1], 3);

                ergebnis.GEFAVersion = @"1.9.9";
                ergebnis.Vorlagenversion = @"GEFA.DEBS-49 (geölt) (01.06.2011)";
            }
            else
            {
                // Only the database path requires an open file.
                if (!this.IstDEBSGeoeffnet())
                {
                    throw new Exception(Resources.DataAccess_Nicht_angemeldet);
                }

                ergebnis.GEFAVersion = this.GEFAVersion;
                ergebnis.Vorlagenversion = this.Datei.Vorlagenversion;
                using (SQLiteCommand command = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                {
                    // The last join to Eingabe_Feld_Inhalt is an inner join, so fields without
                    // saved content are missing, and an input whose fields all lack content is
                    // left out. The CASE takes the value from the first matching content row for
                    // some field kinds, and the joined row's Inhalt for the others.
                    command.CommandText = string.Format(
                        @"SELECT 
                                        tab.Rowid AS _tabid,
                                        tab.Name as _tob,
                                        tab.Titel as _tol,
                                        gruppe.Rowid AS _grid,
                                        gruppe.Name AS _rouptitle,
                                        gruppe.NameAnzeigen,
                                        eingabe.Rowid AS _uebersetzungid,
                                        eingabe.Beschriftung AS _eingabebeschriftung,
                                        eingabe.Bemerkungen AS _eingabebemerkung,
                                        eingabe_feld.Rowid AS _eingabe_feldid,
                                        eingabe_feld.Feldart AS _eingabe_feldfeldart,
                                        eingabe_feld.TextOben AS _eingabe_feldtextoben,
                                        eingabe_feld.TextUnten AS _eingabe_feldtextunten,
                                        CASE _eingabe_feldfeldart
                                          WHEN 3 THEN( 
                                            SELECT cast(eingabe_feld_inhalt.Risiko as varchar)
                                            FROM eingabe_feld_inhalt AS eingabe_feld_inhalt
                                            WHERE eingabe_feld_inhalt.Eingabe_Feld = _eingabe_feldid 
                                            LIMIT 1
                                          )
                                          WHEN 2 THEN(
                                            SELECT eingabe_feld_inhalt.Inhalt
                                            FROM eingabe_feld_inhalt AS eingabe_feld_inhalt
                                            WHERE eingabe_feld_inhalt.Eingabe_Feld = _eingabe_feldid 
                                            LIMIT 1
                                          )
                                          WHEN 7 THEN(
                                            SELECT substr(eingabe_feld_inhalt.Inhalt, 13, 10)
                                            FROM eingabe_feld_inhalt AS eingabe_feld_inhalt
                                            WHERE eingabe_feld_inhalt.Eingabe_Feld = _eingabe_feldid
                                            LIMIT 1
                                          )
                                          ELSE eingabe_feld_inhalt.Inhalt
                                        END AS _inhalt,
                                        eingabe_feld_inhalt.Risiko AS _feldinhalt_risiko,
                                        eingabe_feld_inhalt.Uhrzeitanzeige AS _feldinhalt_uhrzeitanzeige
                                        FROM Tab AS tab
                                        JOIN Gruppe AS gruppe
                                        ON tab.Name = gruppe.Tab
                                        JOIN Eingabe AS eingabe
                                        ON gruppe.Name = eingabe.Gruppe
                                        JOIN Eingabe_Feld AS eingabe_feld
                                        ON eingabe.Eingabe_ID = eingabe_feld.Eingabe
                                        JOIN Eingabe_Feld_Inhalt AS eingabe_feld_inhalt
                                        ON eingabe_feld.Eingabe_Feld_ID = eingabe_feld_inhalt.Eingabe_Feld
                                        WHERE eingabe_feld_inhalt.Sort_Order = {0}
                                        OR eingabe_feld_inhalt.Sort_Order IS NULL
                                        OR eingabe_feld_inhalt.Sort_Order = {1}
                                        OR eingabe_feld_inhalt.Sort_Order = {2}
                                        ORDER BY tab.Sortierung, _tabid, gruppe.Sortierung, _grid, eingabe.Sortierung, eingabe_feld.Sortierung;",
                        1,
                        2,
                        3);

                    try
                    {
                        SQLiteDataReader reader = command.ExecuteReader();

                        // As in GibFachlicheHilfe, the IDs of the last tab, group and input decide
                        // when a new object starts, and every row adds one field.
                        string tabid = null;
                        string gruppenid = null;
                        string eingabeid = null;
                        Gutachten.EingabeTab tab = null;
                        Gutachten.Eingabegruppe gruppe = null;
                        Gutachten.Eingabe eingabe = null;
                        Gutachten.Feld eingabefeld;
                        while (reader.Read())
                        {
                            if (reader["_tabid"].ToString() != tabid)
                            {
                                tabid = reader["_tabid"].ToString();

                                tab = new Gutachten.EingabeTab()
                                {
                                    ID = reader["_tabid"].ToString(),
                                    Titel = reader["_tol"].ToString(),
                                    Gruppen = new List<Gutachten.Eingabegruppe>()
                                };

                                abschnitte.Add(tab);
                            }

                            if (reader["_grid"].ToString() != gruppenid)
                            {
                                gruppenid = reader["_grid"].ToString();

                                gruppe = new Gutachten.Eingabegruppe()
                                {
                                    ID = reader["_grid"].ToString(),
                                    Name = reader["_rouptitle"].ToString(),
                                    NameAnzeigen = Convert.ToBoolean(reader["NameAnzeigen"]),
                                    Eingaben = new List<Gutachten.Eingabe>()
                                };

                                tab.Gruppen.Add(gruppe);
                            }

                            // Input IDs are row ids and so unique in their table, which makes
                            // comparing them on their own enough.
                            if (reader["_uebersetzungid"].ToString() != eingabeid)
                            {
                                eingabeid = reader["_uebersetzungid"].ToString();

                                eingabe = new Gutachten.Eingabe()
                                {
                                    ID = reader["_uebersetzungid"].ToString(),
                                    Beschriftung = reader["_eingabebeschriftung"].ToString() + ":",
                                    Bemerkungen = reader["_eingabebemerkung"].ToString(),
                                    Felder = new List<Gutachten.Feld>()
                                };

                                gruppe.Eingaben.Add(eingabe);
                            }

                            // A NULL TextOben or TextUnten becomes an empty string through
                            // DBNull.ToString().
                            eingabefeld = new Gutachten.Feld()
                            {
                                ID = reader["_eingabe_feldid"].ToString(),
                                TextOben = reader["_eingabe_feldtextoben"].ToString(),
                                TextUnten = reader["_eingabe_feldtextunten"].ToString()
                            };

                            // The field kind decides how the raw _inhalt becomes display text. The
                            // enum values are cast to int to compare them with the stored number.
                            switch (Convert.ToInt16(reader["_eingabe_feldfeldart"]))
                            {
                                case (int)Feldarten.Auswahlfeld:
                                case (int)Feldarten.Entscheidungsfeld:
                                    // Choice and decision fields show the text as the query
                                    // returned it, and get Risiko when the column holds a value.
                                    eingabefeld.Inhalt = reader["_inhalt"].ToString();
                                    eingabefeld.Risiko = Convert.IsDBNull(reader["_feldinhalt_risiko"]) ? (Risikostufen?)null : (Risikostufen)Convert.ToInt32(reader["_feldinhalt_risiko"]);
                                    break;

                                case (int)Feldarten.DatumUhrzeitFeld:
                                    // A date field without content keeps Inhalt null. A stored
                                    // value is parsed with the invariant culture and formatted in
                                    // the current culture according to the stored mode; any other
                                    // mode value also leaves Inhalt null.
                                    if (!Convert.IsDBNull(reader["_inhalt"]))
                                    {
                                        var datetime = DateTime.Parse(reader["_inhalt"].ToString(), CultureInfo.InvariantCulture);
                                        switch ((DatumUhrzeitEingabeart)Convert.ToInt16(reader["_feldinhalt_uhrzeitanzeige"]))
                                        {
                                            case DatumUhrzeitEingabeart.NurDatum:
                                                eingabefeld.Inhalt = datetime.ToShortDateString();
                                                break;

                                            case DatumUhrzeitEingabeart.NurUhrzeit:
                                                eingabefeld.Inhalt = datetime.ToShortTimeString();
                                                break;

                                            case DatumUhrzeitEingabeart.DatumUndUhrzeit:
                                                eingabefeld.Inhalt = datetime.ToString();
                                                break;
                                        }
                                    }

                                    break;

                                case (int)Feldarten.Katalog:
                                    // Catalog content is a semicolon-separated list of Katalog row
                                    // ids, and each id becomes its own parameter. For example,
                                    // "4;9" gives @Wert0,@Wert1, and the display text joins the
                                    // matching Wert values in Sortierung order with "; ".
                                    string werte = reader["_inhalt"].ToString();
                                    var split = werte.Split(';');
                                    string zugriffswerte = string.Empty;
                                    var parameter = new List<SQLiteParameter>();
                                    foreach (string eintrag in split)
                                    {
                                        string parametername = "@Wert" + parameter.Count;
                                        parameter.Add(new SQLiteParameter(parametername, eintrag));
                                        zugriffswerte += parametername + ",";
                                    }

                                    // The trailing comma is removed. An empty stored value still
                                    // gives one empty parameter, because Split returns one
                                    // element, and that parameter matches no row.
                                    if (!string.IsNullOrEmpty(zugriffswerte))
                                    {
                                        zugriffswerte = zugriffswerte.Remove(zugriffswerte.Length - 1);
                                    }

                                    eingabefeld.Inhalt = string.Empty;
                                    // This second command runs on the shared connection while the
                                    // outer reader is still open; its reader is read to the end
                                    // and closed before the next outer row.
                                    using (SQLiteCommand command1 = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                                    {
                                        command1.CommandText = @"SELECT Wert FROM Katalog WHERE Rowid IN (" + zugriffswerte + @") ORDER BY Sortierung;";
                                        command1.Parameters.AddRange(parameter.ToArray());
                                        SQLiteDataReader reader1 = command1.ExecuteReader();
                                        while (reader1.Read())
                                        {
                                            eingabefeld.Inhalt += reader1["Wert"].ToString() + "; ";
                                        }

                                        reader1.Close();

                                        if (!string.IsNullOrWhiteSpace(eingabefeld.Inhalt))
                                        {
                                            // Removes the final "; " separator. With no matching
                                            // row Inhalt stays empty, and the check prevents
                                            // Remove from getting a negative length.
                                            eingabefeld.Inhalt = eingabefeld.Inhalt.Remove(eingabefeld.Inhalt.Length - 2);
                                        }
                                    }

                                    break;

                                // Same semicolon-separated lookup of Katalog row ids as the
                                // Katalog case.
                                case (int)Feldarten.Auswahlkatalog:
                                    string werte1 = reader["_inhalt"].ToString();
                                    var split1 = werte1.Split(';');
                                    string zugriffswerte1 = string.Empty;
                                    var parameter1 = new List<SQLiteParameter>();
                                    foreach (string eintrag in split1)
                                    {
                                        string parametername = "@Wert" + parameter1.Count;
                                        parameter1.Add(new SQLiteParameter(parametername, eintrag));
                                        zugriffswerte1 += parametername + ",";
                                    }

                                    if (!string.IsNullOrEmpty(zugriffswerte1))
                                    {
                                        zugriffswerte1 = zugriffswerte1.Remove(zugriffswerte1.Length - 1);
                                    }

                                    eingabefeld.Inhalt = string.Empty;
                                    using (SQLiteCommand command1 = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                                    {
                                        command1.CommandText = @"SELECT Wert FROM Katalog WHERE Rowid IN (" + zugriffswerte1 + @") ORDER BY Sortierung;";
                                        command1.Parameters.AddRange(parameter1.ToArray());
                                        SQLiteDataReader reader1 = command1.ExecuteReader();
                                        while (reader1.Read())
                                        {
                                            eingabefeld.Inhalt += reader1["Wert"].ToString() + "; ";
                                        }

                                        reader1.Close();

                                        if (!string.IsNullOrWhiteSpace(eingabefeld.Inhalt))
                                        {
                                            eingabefeld.Inhalt = eingabefeld.Inhalt.Remove(eingabefeld.Inhalt.Length - 2);
                                        }
                                    }

                                    break;

                                // Table content is resolved the same way, against Katalog row ids
                                // separated by semicolons.
                                case (int)Feldarten.Tabelle:
                                    string werte3 = reader["_inhalt"].ToString();
                                    var split3 = werte3.Split(';');
                                    string zugriffswerte3 = string.Empty;
                                    var parameter3 = new List<SQLiteParameter>();
                                    foreach (string eintrag in split3)
                                    {
                                        string parametername = "@Wert" + parameter3.Count;
                                        parameter3.Add(new SQLiteParameter(parametername, eintrag));
                                        zugriffswerte3 += parametername + ",";
                                    }

                                    if (!string.IsNullOrEmpty(zugriffswerte3))
                                    {
                                        zugriffswerte3 = zugriffswerte3.Remove(zugriffswerte3.Length - 1);
                                    }

                                    eingabefeld.Inhalt = string.Empty;
                                    using (SQLiteCommand command1 = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                                    {
                                        command1.CommandText = @"SELECT Wert FROM Katalog WHERE Rowid IN (" + zugriffswerte3 + @") ORDER BY Sortierung;";
                                        command1.Parameters.AddRange(parameter3.ToArray());
                                        SQLiteDataReader reader1 = command1.ExecuteReader();
                                        while (reader1.Read())
                                        {
                                            eingabefeld.Inhalt += reader1["Wert"].ToString() + "; ";
                                        }

                                        reader1.Close();

                                        if (!string.IsNullOrWhiteSpace(eingabefeld.Inhalt))
                                        {
                                            eingabefeld.Inhalt = eingabefeld.Inhalt.Remove(eingabefeld.Inhalt.Length - 2);
                                        }
                                    }

                                    break;

                                case (int)Feldarten.Mehrfachauswahlfeld:
                                    string werte2 = reader["_inhalt"].ToString();
                                    // Multi-choice content is separated by "|" and holds
                                    // Eingabehilfe row ids. The lookup also requires the help
                                    // entry to belong to this field's input group, so ids from
                                    // another group are ignored; for example "2|5" gives two
                                    // labels joined by "; ".
                                    var split2 = werte2.Split('|');
                                    string zugriffswerte2 = string.Empty;
                                    var parameter2 = new List<SQLiteParameter>();
                                    foreach (string eintrag in split2)
                                    {
                                        string parametername = "@Wert" + parameter2.Count;
                                        parameter2.Add(new SQLiteParameter(parametername, eintrag));
                                        zugriffswerte2 += parametername + ",";
                                    }

                                    if (!string.IsNullOrEmpty(zugriffswerte2))
                                    {
                                        zugriffswerte2 = zugriffswerte2.Remove(zugriffswerte2.Length - 1);
                                    }

                                    eingabefeld.Inhalt = string.Empty;

                                    using (SQLiteCommand command1 = new SQLiteCommand(SQLiteDAL.SQLiteConnection))
                                    {
                                        command1.CommandText = @"SELECT Eingabehilfe.Beschriftung
                                                                            FROM Eingabehilfe
                                                                            LEFT JOIN Eingabe
                                                                            ON Eingabe.Gruppe = Eingabehilfe.EingabeGruppe
                                                                            LEFT JOIN Eingabe_Feld
                                                                            ON Eingabe_Feld.Eingabe = Eingabe.Eingabe_ID
                                                                            WHERE EINGABE_FELD_ID = @FeldID AND Eingabehilfe.Rowid IN (" + zugriffswerte2 + @")
                                                                            ORDER BY Eingabehilfe.Rowid ASC;";
                                        // @FeldID binds the field's own row id, read above as
                                        // _eingabe_feldid.
                                        command1.Parameters.Add(new SQLiteParameter("@FeldID", eingabefeld.ID));
                                        command1.Parameters.AddRange(parameter2.ToArray());
                                        SQLiteDataReader reader1 = command1.ExecuteReader();
                                        while (reader1.Read())
                                        {
                                            eingabefeld.Inhalt += reader1["Beschriftung"].ToString() + "; ";
                                        }

                                        reader1.Close();

                                        if (!string.IsNullOrWhiteSpace(eingabefeld.Inhalt))
                                        {
                                            eingabefeld.Inhalt = eingabefeld.Inhalt.Remove(eingabefeld.Inhalt.Length - 2);
                                        }
                                    }

                                    break;

                                case (int)Feldarten.Textfeld:
                                    eingabefeld.Inhalt = reader["_inhalt"].ToString();
                                    eingabefeld.Inhalt = eingabefeld.Inhalt.Replace(@"&#xD;&#xA", @"<br />");
                                    // SecurityElement.Escape replaces <, >, &, double quote and
                                    // apostrophe with XML entities.
                                    eingabefeld.Inhalt = SecurityElement.Escape(eingabefeld.Inhalt);
                                    break;
                                default:
                                    // Other kinds show the CASE result unchanged, and a NULL there
                                    // becomes an empty string.
                                    eingabefeld.Inhalt = reader["_inhalt"].ToString();
                                    break;
                            }

                            // Each row adds exactly one field to the current input, in the
                            // Sortierung order of Eingabe_Feld.
                            eingabe.Felder.Add(eingabefeld);
                        }

                        reader.Close();
                        this.log.Info(@"Gefährdungsabschätzung aus der Datenbank gelesen");
                    }
                    catch (Exception ausnahme)
                    {
                        this.log.Error(ausnahme);
                        throw ausnahme;
                    }
                }
            }

            return ergebnis;
        }

        /// <summary>
        /// Generiert die Inhalte zur Gefährdungsabschätzung
        /// </summary>
        /// <param name="abschnitt">Die Referenz des Abschnitts</param>
        /// <param name="anzahlGruppen">Die Anzahl der Gruppen pro Tab</param>
        private void GeneriereTabInhaltZuGefaehrdungsabschaetzungAsync(Gutachten.EingabeTab abschnitt, int anzahlGruppen)
        {
            // Adds the given number of groups, each with NameAnzeigen true and 10 to 13 generated
            // inputs; like the help generators, this runs synchronously.
            Random rand = new Random();
            for (int gruppencount = 1; gruppencount <= anzahlGruppen; gruppencount++)
            {
                abschnitt.Gruppen.Add(new Gutachten.Eingabegruppe()
                {
                    ID = Guid.NewGuid().ToString(),
                    Name = string.Format(@"Gruppe {0} von {1}", gruppencount, abschnitt.Titel),
                    NameAnzeigen = true,
                    Eingaben = new List<Gutachten.Eingabe>()
                });

                // Gruppen[gruppencount - 1] is the group just added, since the section starts with
                // an empty Gruppen list.
                this.GeneriereGruppeZuGefaehrdungsabschaetzungAsync(abschnitt.Gruppen[gruppencount - 1], rand.Next(10, 14));
            }
        }

        /// <summary>
        /// Generiert die Inhalte zur Gefährdungsabschätzung
        /// </summary>
        /// <param name="gruppen">Die Referenz der Gruppe</param>
        /// <param name="anzahlEintraege">Die Anzahl der Eingabefelder pro Tab</param>
        private void GeneriereGruppeZuGefaehrdungsabschaetzungAsync(Gutachten.Eingabegruppe gruppen, int anzahlEintraege)
        {
            // Only the first two inputs of a group get remark text, which contains the input
            // number and the group name; the others have null Bemerkungen.
            Random rand = new Random();
            for (int e = 1; e <= anzahlEintraege; e++)
            {
                gruppen.Eingaben.Add(new Gutachten.Eingabe()
                {
                    ID = Guid.NewGuid().ToString(),
                    Beschriftung = string.Format(@"Eintrag {0}", e),
                    Bemerkungen = e == 1 || e == 2 ? string.Format(@"{0} {1}: Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. " + @"At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet.", e, gruppen.Name) : null,
                    Felder = new List<Gutachten.Feld>()
                });

                // The input's position e is passed on as gruppennummer, so the field texts depend
                // on where the input stands in its group. For example, input 2 gets both upper and
                // lower text.
                this.GeneriereEingabenZuGefaehrdungsabschaetzungAsync(gruppen.Eingaben[e - 1], e, rand.Next(3, 5));
            }
        }

        /// <summary>
        /// Generiert die Inhalte zur Gefährdungsabschätzung
        /// </summary>
        /// <param name="eingabe">Die Referenz der Eingabe</param>
        /// <param name="gruppennummer">Die aktuelle Eingabegruppennummer</param>
        /// <param name="anzahlFelder">Die Anzahl der Eingabefelder</param>
        private void GeneriereEingabenZuGefaehrdungsabschaetzungAsync(Gutachten.Eingabe eingabe, int gruppennummer, int anzahlFelder)
        {
            // Fields of input 1 get German content text and those of later inputs English.
            // TextOben is set for inputs 1 and 2, TextUnten for inputs 2 and 3, and Risiko only
            // for input 3.
            for (int f = 1; f <= anzahlFelder; f++)
            {
                eingabe.Felder.Add(new Gutachten.Feld()
                {
                    ID = Guid.NewGuid().ToString(),
                    Inhalt = gruppennummer < 2 ? string.Format(@"{0}. Eingabefeld des Eintrags {1}", f, eingabe.Beschriftung) : string.Format(@"{0}. Inputfield of entry {1}", f, eingabe.Beschriftung),
                    TextOben = gruppennummer == 1 || gruppennummer == 2 ? @"Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet. Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet." : null,
                    TextUnten = gruppennummer == 2 || gruppennummer == 3 ? @"Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet. Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet." : null,
                    Risiko = gruppennummer == 3 ? (Risikostufen?)Risikostufen.MindertRisiko : null
                });
            }
        }
    }
}
