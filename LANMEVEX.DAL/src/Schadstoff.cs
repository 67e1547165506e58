/*
 * A pollutant list entry with a name, a sort position and five hazard potentials, one each for
 * Boden, Grundwasser, Luft and two OW variants. It meets IListenobjekt through Sortierung, and
 * every setter goes through SetProperty, so edits notify and mark an Aktuell entry as Geaendert.
 */
namespace LANMEVEX.DAL.Models
{
    public class Schadstoff : ModelBase, IListenobjekt
    {
        private string _name;
        private Gefaehrdungspotentiale _gPBoden;
        private Gefaehrdungspotentiale _gPGrundwasser;
        private Gefaehrdungspotentiale _gPOWHumantox;
        private Gefaehrdungspotentiale _gPOWOekotox;
        private Gefaehrdungspotentiale _gPLuft;
        private int _sortierung;

        /// <summary>
        /// KeineAngabeVerfuegbar is 0, the enum default, so each assignment here finds an equal
        /// value and returns false. No notification is raised, and the status stays Neu. If the
        /// enum order changes, these lines start notifying and the defaults must still hold.
        /// </summary>
        public Schadstoff()
        {
            GefaehrdungBoden = Gefaehrdungspotentiale.KeineAngabeVerfuegbar;
            GefaehrdungGrundwasser = Gefaehrdungspotentiale.KeineAngabeVerfuegbar;
            GefaehrdungOWHumantox = Gefaehrdungspotentiale.KeineAngabeVerfuegbar;
            GefaehrdungOWOekotox = Gefaehrdungspotentiale.KeineAngabeVerfuegbar;
            GefaehrdungLuft = Gefaehrdungspotentiale.KeineAngabeVerfuegbar;
        }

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
