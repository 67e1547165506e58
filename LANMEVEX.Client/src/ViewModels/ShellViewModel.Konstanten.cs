namespace LANMEVEX.Client.ViewModels {
    /// <summary>
    /// Dateinamen und Filter der LANMEVEX-Dateien und der ausgelieferten Vorlage.
    /// </summary>
    public partial class ShellViewModel {
        private const string EXTENSION_LANMEVEX = "lanmevex";
        private const string DOT_LANMEVEX = "." + EXTENSION_LANMEVEX;
        private const string LANMEVEX_FILTER = "LANMEVEX-Dateien (*.lanmevex)|*.lanmevex";

        /// <summary>
        /// Vorlagen beginnen mit diesem Namen, z. B. templates\DummyTemp.lanmevex.
        /// </summary>
        private const string DUMMY = "Dummy";
        private const string FILTER_TEMP = DUMMY + "*" + DOT_LANMEVEX;

        /// <summary>
        /// Der Speichern-Dialog hat nach dem Überschreiben schon gefragt.
        /// </summary>
        private const bool OVERWRITE = true;
    }
}
