using System.Collections.Generic;
using System.Linq;

namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Eingabefeld einer Eingabe mit seinem Wert (gespeichert als Inhalt), seiner Art, der
    /// Standardsichtbarkeit, den Anzeigeausnahmen und den Auswahlmöglichkeiten.
    /// </summary>
    public class Feld : ModelBase
    {
        private string _wert;
        private bool _anzeigen;

        public Feldarten Feldart { get; set; }

        public string Wert
        {
            get { return _wert; }
            set { SetProperty(ref _wert, value); }
        }

        /// <summary>
        /// Der Wert unter dem Namen, unter dem er gespeichert wird.
        /// </summary>
        public string Inhalt
        {
            get { return Wert; }
            set { Wert = value; }
        }

        /// <summary>
        /// Das Risiko der gewählten Auswahlmöglichkeit.
        /// </summary>
        public Risikostufen? Risiko
        {
            get { return Auswahlmoeglichkeiten.FirstOrDefault(a => a.ID == Wert)?.Risiko; }
        }

        public bool Anzeigen
        {
            get { return _anzeigen; }
            set { SetProperty(ref _anzeigen, value); }
        }

        public bool IstPflicht { get; set; }

        public Pfade? Pfad { get; set; }

        public DatumUhrzeitEingabeart DatumUhrzeitEingabeart { get; set; }

        public Anzeigeausnahmeregeln Anzeigeausnahmeregel { get; set; }

        public List<Anzeigeausnahme> Anzeigeausnahmen { get; } = new List<Anzeigeausnahme>();

        /// <summary>
        /// Hängt die Sichtbarkeit anderer Felder vom Wert dieses Feldes ab?
        /// </summary>
        public bool BewirktAnzeigeausnahme { get; set; }

        public List<Auswahl> Auswahlmoeglichkeiten { get; } = new List<Auswahl>();
    }
}
