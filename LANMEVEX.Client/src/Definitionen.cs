namespace LANMEVEX.Client
{
    /// <summary>
    /// Feste Namen des Programms.
    /// </summary>
    internal static class Definitionen
    {
        /// <summary>
        /// Ordner unter den lokalen Anwendungsdaten für Protokolle und Vorlagen.
        /// </summary>
        public const string BasisordnerName = "LANMEVEX";
    }
}
