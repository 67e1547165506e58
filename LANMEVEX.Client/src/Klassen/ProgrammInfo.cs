using System;
using System.IO;
using System.Reflection;
using LANMEVEX.Core.Klassen;

namespace LANMEVEX.Client.Klassen
{
    /// <summary>
    /// Name, Version und Datum des Programms sowie sein Installationspfad.
    /// </summary>
    public class ProgrammInfo : IProgrammInfo
    {
        private readonly Assembly _programm = typeof(ProgrammInfo).Assembly;

        public string Name
        {
            get { return "LANMEVEX"; }
        }

        public string Version
        {
            get { return _programm.GetName().Version.ToString(); }
        }

        /// <summary>
        /// Der Zeitpunkt, zu dem das Programm erstellt wurde (UTC).
        /// </summary>
        public DateTime? VersionVom
        {
            get { return File.GetLastWriteTimeUtc(_programm.Location); }
        }

        /// <summary>
        /// Der Ordner des Programms, ohne abschließendes Trennzeichen.
        /// </summary>
        public string Pfad
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }
    }
}
