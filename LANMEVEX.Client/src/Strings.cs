/*
 * Holds fixed German interface texts as constants; LanmevexKnuspeln ends with a space and
 * SternGeaendert starts with one, so both join other text directly.
 */
namespace LANMEVEX.Client
{
    /// <summary>
    /// Texte der Oberfläche.
    /// </summary>
    internal static class Strings
    {
        public const string Speichern = "Neue Datei speichern unter";
        public const string Oeffnen = "Datei öffnen";
        public const string LanmevexKnuspeln = "LANMEVEX ";
        public const string SchwererFehler = "Schwerer Fehler";
        public const string Hinweis = "Hinweis";
        public const string SternGeaendert = " *";
    }
}
