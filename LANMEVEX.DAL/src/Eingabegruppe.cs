/*
 * Holds a group of a tab with a name, a Kopfzeile text, a sort key and a flag saying whether the
 * name is shown. Each setter passes its backing field to ModelBase's SetProperty.
 */
namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Eingabegruppe eines Tabs der Eingabevorlage.
    /// </summary>
    public class Eingabegruppe : ModelBase, IListenobjekt
    {
        private string _name;
        private string _kopfzeile;
        private int _sortierung;
        private bool _nameAnzeigen;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Kopfzeile
        {
            get { return _kopfzeile; }
            set { SetProperty(ref _kopfzeile, value); }
        }

        public int Sortierung
        {
            get { return _sortierung; }
            set { SetProperty(ref _sortierung, value); }
        }

        public bool NameAnzeigen
        {
            get { return _nameAnzeigen; }
            set { SetProperty(ref _nameAnzeigen, value); }
        }
    }
}
