/*
 * Builds a PDF from the assessment that GibGefaehrdungsabschaetzung returns and writes it to the
 * caller's stream. GeneratePdfRadsch walks tabs, groups, inputs and fields in order and passes
 * each text to Schreibe. Schreibe wraps the text to the width between the margins and hands each
 * line to SchreibeZeile, which calls NeueSeite when the line would cross the bottom margin. The
 * fields _dokument, _grafik and _y hold the document, the current page's drawing surface and the
 * next line's top, so NeueSeite has to run before the first Schreibe. The static constructor
 * chooses the font source once per process.
 */
using System;
using System.IO;
using System.Net;
using LANMEVEX.DAL;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace LANMEVEX.Core.PDF
{
    /// <summary>
    /// Schreibt die Gefährdungsabschätzung der geöffneten Datei als PDF: Tabs, Gruppen, Eingaben mit
    /// Bemerkungen und Felder mit Text oben, Inhalt, Risiko und Text unten.
    /// </summary>
    public class PdfExportService
    {
        /// <summary>
        /// Family requested for every text; on non-Windows systems DejaVuSchriften maps any family
        /// to DejaVu Sans.
        /// </summary>
        private const string Schriftname = "Arial";
        /// <summary>
        /// Margin in points on every side; on A4 (595 points wide) this leaves 495 points per line.
        /// </summary>
        private const double Rand = 50;

        private PdfDocument _dokument;
        private XGraphics _grafik;
        /// <summary>
        /// Top of the next line in points from the page top; NeueSeite resets it to Rand, and
        /// SchreibeZeile advances it by each line's height.
        /// </summary>
        private double _y;

        /// <summary>
        /// Unter Windows nimmt PDFsharp die Schriften des Systems, sonst DejaVu Sans.
        /// </summary>
        static PdfExportService()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            }
            else if (GlobalFontSettings.FontResolver == null)
            {
                // A resolver that is already installed is kept.
                GlobalFontSettings.FontResolver = new DejaVuSchriften();
            }
        }

        public void GeneratePdfRadsch(IDataAccess dataAccess, Stream stream)
        {
            var gutachten = dataAccess.GibGefaehrdungsabschaetzung(false);

            // A new document is created on each call, and the first page is added before anything
            // is written, because Schreibe measures with _grafik.
            _dokument = new PdfDocument();
            _dokument.Info.Title = "Gefährdungsabschätzung";
            NeueSeite();
            Schreibe("Gefährdungsabschätzung", 16, true);
            Schreibe($"LANMEVEX {gutachten.GEFAVersion}, {gutachten.Vorlagenversion}", 9, false);

            foreach (var tab in gutachten.Abschnitte)
            {
                // Adds 10 points above each tab title; the page-bottom check happens in
                // SchreibeZeile.
                _y += 10;
                Schreibe(tab.Titel, 14, true);
                foreach (var gruppe in tab.Gruppen)
                {
                    if (gruppe.NameAnzeigen)
                    {
                        Schreibe(gruppe.Name, 12, true);
                    }

                    foreach (var eingabe in gruppe.Eingaben)
                    {
                        Schreibe(eingabe.Beschriftung, 10, true);
                        foreach (var feld in eingabe.Felder)
                        {
                            if (feld.HatTextOben)
                            {
                                Schreibe(feld.TextOben, 9, false);
                            }

                            // Text areas come escaped, with "<br />" for line breaks.
                            var inhalt = WebUtility.HtmlDecode(feld.Inhalt ?? string.Empty).Replace("<br />", "\n");
                            // Example: an Inhalt of "a &amp; b<br />c" becomes "a & b\nc", which
                            // is written as two lines; with HatRisiko, "(Risiko: …)" is added to
                            // the last line. A null Inhalt still takes one blank line.
                            Schreibe(feld.HatRisiko ? $"{inhalt} (Risiko: {feld.Risiko})" : inhalt, 10, false);

                            if (feld.HatTextUnten)
                            {
                                Schreibe(feld.TextUnten, 9, false);
                            }
                        }

                        if (eingabe.HatBemerkungen)
                        {
                            Schreibe("Bemerkungen: " + eingabe.Bemerkungen, 9, false);
                        }
                    }
                }
            }

            // Releases the last page's graphics before saving; false leaves the stream open for
            // the caller.
            _grafik.Dispose();
            _dokument.Save(stream, false);
        }

        private void NeueSeite()
        {
            // _grafik is null before the first page, so the null-conditional call skips the
            // dispose.
            _grafik?.Dispose();
            var seite = _dokument.AddPage();
            seite.Size = PageSize.A4;
            _grafik = XGraphics.FromPdfPage(seite);
            _y = Rand;
        }

        /// <summary>
        /// Bricht den Text in Zeilen um, die in die Seitenbreite passen.
        /// </summary>
        private void Schreibe(string text, double groesse, bool fett)
        {
            // A font is built for each call from the requested size in points and the bold flag.
            var schrift = new XFont(Schriftname, groesse, fett ? XFontStyleEx.Bold : XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.WinAnsi));
            var breite = _grafik.PageSize.Width - 2 * Rand;
            // Carriage returns are removed, so "\r\n" and "\n" both end a paragraph, and each
            // paragraph starts on a new line.
            foreach (var absatz in text.Replace("\r", string.Empty).Split('\n'))
            {
                var zeile = string.Empty;
                foreach (var wort in absatz.Split(' '))
                {
                    var probe = zeile.Length == 0 ? wort : zeile + " " + wort;
                    // The first word on an empty line is always accepted, whatever its width, so
                    // the loop always moves forward. Example: if "foo bar" measures 480 and "foo
                    // bar baz" 510 against a breite of 495, "foo bar" is written and "baz" starts
                    // the next line.
                    if (zeile.Length > 0 && _grafik.MeasureString(probe, schrift).Width > breite)
                    {
                        SchreibeZeile(zeile, schrift);
                        zeile = wort;
                    }
                    else
                    {
                        zeile = probe;
                    }
                }

                // Writes the paragraph's last line; an empty paragraph is written too, so it keeps
                // one line of height.
                SchreibeZeile(zeile, schrift);
            }
        }

        private void SchreibeZeile(string zeile, XFont schrift)
        {
            var hoehe = schrift.GetHeight();
            // Example: with _y = 785 and a height of 12 on an 842-point page, 797 > 792, so the
            // line goes on a new page.
            if (_y + hoehe > _grafik.PageSize.Height - Rand)
            {
                NeueSeite();
            }

            // Draws the line at the left margin, aligned top-left in a rectangle one line high.
            _grafik.DrawString(zeile, schrift, XBrushes.Black, new XRect(Rand, _y, _grafik.PageSize.Width - 2 * Rand, hoehe), XStringFormats.TopLeft);
            _y += hoehe;
        }

        /// <summary>
        /// DejaVu Sans aus den Schriften des Systems (Debian: fonts-dejavu-core).
        /// </summary>
        private class DejaVuSchriften : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                // Every family maps to the same two faces; the italic flag is ignored.
                return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                // Reads faceName plus ".ttf" from that folder, e.g. DejaVuSans-Bold.ttf;
                // File.ReadAllBytes throws if the file is not there.
                return File.ReadAllBytes(Path.Combine("/usr/share/fonts/truetype/dejavu", faceName + ".ttf"));
            }
        }
    }
}
