/*
 * Holds a waste type with a name, one hazard rating and a sort key. Each setter goes through
 * ModelBase's SetProperty with its backing field passed by reference. Unlike Branche, there is one
 * Gefaehrdung value rather than one per path.
 */
namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Abfallart mit einer einzigen Gefährdungsbewertung.
    /// </summary>
    public class Abfallart : ModelBase, IListenobjekt
    {
        private string _name;
        private Gefaehrdungspotentiale _gefaehrdung;
        private int _sortierung;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public Gefaehrdungspotentiale Gefaehrdung
        {
            get { return _gefaehrdung; }
            set { SetProperty(ref _gefaehrdung, value); }
        }

        public int Sortierung
        {
            get { return _sortierung; }
            set { SetProperty(ref _sortierung, value); }
        }
    }
}
