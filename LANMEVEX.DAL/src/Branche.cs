/*
 * Holds an industry sector with a name, a sort key and five hazard ratings, one each for Boden,
 * Grundwasser, OWHumantox, OWOekotox and Luft. Each setter passes its backing field by reference
 * to ModelBase's SetProperty, so reads and writes should go through the properties.
 */
namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Branche mit einer Gefährdungsbewertung je Pfad, aufgebaut wie Schadstoff.
    /// </summary>
    public class Branche : ModelBase, IListenobjekt
    {
        private string _name;
        /// <summary>
        /// The backing fields carry the _gP prefix while the properties use Gefaehrdung; each pair
        /// names the same value, e.g. _gPBoden and GefaehrdungBoden.
        /// </summary>
        private Gefaehrdungspotentiale _gPBoden;
        private Gefaehrdungspotentiale _gPGrundwasser;
        private Gefaehrdungspotentiale _gPOWHumantox;
        private Gefaehrdungspotentiale _gPOWOekotox;
        private Gefaehrdungspotentiale _gPLuft;
        private int _sortierung;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public Gefaehrdungspotentiale GefaehrdungBoden
        {
            get { return _gPBoden; }
            set { SetProperty(ref _gPBoden, value); }
        }

        public Gefaehrdungspotentiale GefaehrdungGrundwasser
        {
            get { return _gPGrundwasser; }
            set { SetProperty(ref _gPGrundwasser, value); }
        }

        public Gefaehrdungspotentiale GefaehrdungOWHumantox
        {
            get { return _gPOWHumantox; }
            set { SetProperty(ref _gPOWHumantox, value); }
        }

        public Gefaehrdungspotentiale GefaehrdungOWOekotox
        {
            get { return _gPOWOekotox; }
            set { SetProperty(ref _gPOWOekotox, value); }
        }

        public Gefaehrdungspotentiale GefaehrdungLuft
        {
            get { return _gPLuft; }
            set { SetProperty(ref _gPLuft, value); }
        }

        public int Sortierung
        {
            get { return _sortierung; }
            set { SetProperty(ref _sortierung, value); }
        }
    }
}
