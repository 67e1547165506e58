using System;

namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Angaben zur geöffneten Datei (DEBS); wird von DataAccess.DateiOeffnen gefüllt.
    /// </summary>
    public class Dateiinfo
    {
        public string Name { get; set; }

        public string Pfad { get; set; }

        public string Vorlagenversion { get; set; }

        public int Vorlagenversionsnummer { get; set; }

        public DateTime? GespeichertAm { get; set; }
    }
}
