/*
 * A tab of the input form with a name, title and sort position. Each setter goes through
 * ModelBase.SetProperty, so a real change raises a notification and marks an Aktuell tab as
 * Geaendert.
 */
namespace LANMEVEX.DAL.Models
{
    public class EingabeTab : ModelBase
    {
        private string _name;
        private string _titel;
        private int _sortierung;

        public EingabeTab()
        {
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Titel
        {
            get { return _titel; }
            set { SetProperty(ref _titel, value); }
        }

        public int Sortierung
        {
            get { return _sortierung; }
            set { SetProperty(ref _sortierung, value); }
        }
    }
}
