-- Vorlage einer LANMEVEX-Datei (DEBS): Schema und Grundinhalt.
-- Neu erzeugen: rm -f DummyTemp.lanmevex && sqlite3 DummyTemp.lanmevex < DummyTemp.sql
CREATE TABLE Einstellung (ID INTEGER, Name TEXT, Wert TEXT);
CREATE TABLE Tab (Name TEXT, Titel TEXT, Sortierung INTEGER);
CREATE TABLE Gruppe (Name TEXT, Tab TEXT, Kopfzeile TEXT, Sortierung INTEGER, NameAnzeigen INTEGER NOT NULL DEFAULT 1);
CREATE TABLE Eingabe (Eingabe_ID INTEGER PRIMARY KEY, Gruppe TEXT, Beschriftung TEXT, Bemerkungen TEXT, Sortierung INTEGER);
-- Feldart: Werte der Aufzählung Feldarten; Pfad: Pfade; Uhrzeitanzeige: DatumUhrzeitEingabeart;
-- Anzeigeausnahmeregel: Anzeigeausnahmeregeln
CREATE TABLE Eingabe_Feld (Eingabe_Feld_ID INTEGER PRIMARY KEY, Eingabe INTEGER, Feldart INTEGER, TextOben TEXT, TextUnten TEXT, Sortierung INTEGER,
    Anzeigen INTEGER NOT NULL DEFAULT 1, Pflicht INTEGER NOT NULL DEFAULT 0, Pfad INTEGER, Uhrzeitanzeige INTEGER NOT NULL DEFAULT 0,
    Anzeigeausnahmeregel INTEGER NOT NULL DEFAULT 1,
    -- Die Abfrage der Gefährdungsabschätzung liest Feld-ID und Feldart unter diesen Namen.
    _eingabe_feldid INTEGER GENERATED ALWAYS AS (Eingabe_Feld_ID), _eingabe_feldfeldart INTEGER GENERATED ALWAYS AS (Feldart));
CREATE TABLE Eingabe_Feld_Inhalt (Eingabe_Feld_Inhalt_ID INTEGER PRIMARY KEY, Eingabe_Feld INTEGER UNIQUE, Inhalt TEXT, Risiko INTEGER, Uhrzeitanzeige INTEGER, Sort_Order INTEGER);
-- Das Feld Eingabe_Feld ist sichtbar abweichend von Anzeigen, wenn das Feld Ausloeser den Wert hat.
CREATE TABLE Anzeigeausnahme (Eingabe_Feld INTEGER, Ausloeser INTEGER, Wert TEXT);
CREATE TABLE Katalog (Eingabe_Feld INTEGER, Wert TEXT, Risiko INTEGER, Sortierung INTEGER);
CREATE TABLE Eingabehilfe (EingabeGruppe TEXT, Beschriftung TEXT, Hilfe TEXT, Sortierung INTEGER);
CREATE TABLE Branche (Name TEXT, GefaehrdungBoden INTEGER, GefaehrdungGrundwasser INTEGER, GefaehrdungOWHumantox INTEGER, GefaehrdungOWOekotox INTEGER,
    GefaehrdungLuft INTEGER, Sortierung INTEGER, LanmevexBranche INTEGER);
CREATE TABLE Abfallart (Name TEXT, Gefaehrdung_Wert INTEGER, Sortierung INTEGER);
CREATE TABLE Schadstoff (Name TEXT, GefaehrdungBoden INTEGER, GefaehrdungGrundwasser INTEGER, GefaehrdungOWHumantox INTEGER, GefaehrdungOWOekotox INTEGER,
    GefaehrdungLuft INTEGER, Sortierung INTEGER);

INSERT INTO Einstellung VALUES (1, 'Version', '54'), (2, 'Verteilungsdatum', '2026-01-01T00:00:00');

INSERT INTO Tab VALUES
    ('Allgemein', 'Allgemeine Angaben', 1),
    ('Branchen', 'Branchen am Standort', 2),
    ('Abfallarten', 'Abgelagerte Abfälle', 3),
    ('Schadstoffe', 'Nachgewiesene Schadstoffe', 4),
    ('Nutzung', 'Nutzung des Standorts', 5),
    ('Untergrund', 'Aufbau des Untergrunds', 6),
    ('Risiko', 'Risikoermittlung', 7);

INSERT INTO Gruppe VALUES
    ('Standort', 'Allgemein', NULL, 1, 1),
    ('Branchenauswahl', 'Branchen', NULL, 1, 1),
    ('Abfallauswahl', 'Abfallarten', NULL, 1, 1),
    ('Schadstoffauswahl', 'Schadstoffe', NULL, 1, 1),
    ('Standortnutzung', 'Nutzung', NULL, 1, 1),
    ('Bodenarten', 'Untergrund', NULL, 1, 1),
    ('Versiegelung', 'Risiko', NULL, 1, 0);

INSERT INTO Eingabe VALUES
    (1, 'Standort', 'Bezeichnung', NULL, 1),
    (2, 'Standort', 'Datum der Begehung', NULL, 2),
    (3, 'Branchenauswahl', 'Branchen', NULL, 1),
    (4, 'Branchenauswahl', 'Gefährdungspotential Grundwasser', NULL, 2),
    (5, 'Abfallauswahl', 'Abfallarten', NULL, 1),
    (6, 'Abfallauswahl', 'Gefährdungspotential', NULL, 2),
    (7, 'Schadstoffauswahl', 'Schadstoffe', NULL, 1),
    (8, 'Schadstoffauswahl', 'Gefährdungspotential Luft', NULL, 2),
    (9, 'Standortnutzung', 'Nutzung', NULL, 1),
    (10, 'Standortnutzung', 'Art des Gewerbes', NULL, 2),
    (11, 'Bodenarten', 'Bodenarten', NULL, 1),
    (12, 'Versiegelung', 'Versiegelung', NULL, 1);

INSERT INTO Eingabe_Feld (Eingabe_Feld_ID, Eingabe, Feldart, TextOben, TextUnten, Sortierung, Anzeigen, Pflicht, Pfad, Uhrzeitanzeige) VALUES
    (1, 1, 7, 'Name des Standorts', NULL, 1, 1, 1, NULL, 0),
    (2, 2, 8, NULL, NULL, 1, 1, 1, NULL, 1),
    (3, 3, 1, NULL, NULL, 1, 1, 1, NULL, 0),
    (4, 4, 9, NULL, NULL, 1, 1, 0, 2, 0),
    (5, 5, 2, NULL, NULL, 1, 1, 1, NULL, 0),
    (6, 6, 10, NULL, NULL, 1, 1, 0, NULL, 0),
    (7, 7, 3, NULL, NULL, 1, 1, 1, NULL, 0),
    (8, 8, 11, NULL, NULL, 1, 1, 0, 4, 0),
    (9, 9, 4, NULL, NULL, 1, 1, 1, NULL, 0),
    (10, 10, 7, NULL, NULL, 1, 0, 1, NULL, 0),
    (11, 11, 5, NULL, NULL, 1, 1, 1, NULL, 0),
    (12, 12, 6, NULL, 'Risiko nach Versiegelung', 1, 1, 1, NULL, 0);

INSERT INTO Anzeigeausnahme VALUES (10, 9, 'Gewerbe');

INSERT INTO Katalog VALUES
    (9, 'Wohnen', NULL, 1), (9, 'Gewerbe', NULL, 2), (9, 'Industrie', NULL, 3),
    (12, 'Versiegelt', 2, 1), (12, 'Unversiegelt', 4, 2);

INSERT INTO Eingabehilfe VALUES
    ('Standort', 'Bezeichnung', '<p>Name oder Adresse des <b>Standorts</b>.</p>', 1),
    ('Branchenauswahl', 'Branchen', '<p>Alle Branchen, die am Standort tätig waren.</p>', 1),
    ('Abfallauswahl', 'Abfallarten', '<p>Alle Abfallarten, die am Standort abgelagert wurden.</p>', 1),
    ('Schadstoffauswahl', 'Schadstoffe', '<p>Alle nachgewiesenen Schadstoffe.</p>', 1),
    ('Standortnutzung', 'Nutzung', '<p>Die überwiegende Nutzung; bei Gewerbe ist die Art anzugeben.</p>', 1),
    ('Bodenarten', 'Sand', '<p>Sandiger Boden.</p>', 1),
    ('Bodenarten', 'Kies', '<p>Kiesiger Boden.</p>', 2),
    ('Bodenarten', 'Lehm', '<p>Lehmiger Boden.</p>', 3),
    ('Versiegelung', 'Versiegelung', '<p>Ist die Oberfläche versiegelt?</p>', 1);

INSERT INTO Branche VALUES
    ('Chemische Industrie', 3, 3, 2, 2, 2, 1, 1),
    ('Tankstelle', 2, 3, 1, 1, 3, 2, 1),
    ('Landwirtschaft', 1, 1, 1, 1, 1, 3, 1);

INSERT INTO Abfallart VALUES ('Bauschutt', 1, 1), ('Altöl', 3, 2);

INSERT INTO Schadstoff VALUES ('Benzol', 3, 3, 2, 2, 3, 1), ('Blei', 2, 2, 1, 2, 1, 2);
