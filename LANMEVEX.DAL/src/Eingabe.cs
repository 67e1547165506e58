/*
 * Holds an input's label, its free-text Bemerkungen, the ID of its group and a sort key, with each
 * setter going through SetProperty. EingabeViewModel listens for PropertyChanged of Bemerkungen on
 * this model to mark the assessment changed, so remarks must be written through the property.
 */
namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Eingabe einer Eingabegruppe mit Beschriftung und Bemerkungen; die Felder lädt
    /// DataAccess.GibAlleFelderAsync.
    /// </summary>
    public class Eingabe : ModelBase, IListenobjekt
    {
        private string _beschriftung;
        private string _bemerkungen;
        private string _gruppenID;
        private int _sortierung;

        public string Beschriftung
        {
            get { return _beschriftung; }
            set { SetProperty(ref _beschriftung, value); }
        }

        public string Bemerkungen
        {
            get { return _bemerkungen; }
            set { SetProperty(ref _bemerkungen, value); }
        }

        public string GruppenID
        {
            get { return _gruppenID; }
            set { SetProperty(ref _gruppenID, value); }
        }

        public int Sortierung
        {
            get { return _sortierung; }
            set { SetProperty(ref _sortierung, value); }
        }
    }
}
