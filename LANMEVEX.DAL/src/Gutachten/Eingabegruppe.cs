/*
 * A named group of report inputs within a tab, plus whether its name is displayed. Assigning an
 * equal value does nothing, while a new value notifies and marks an Aktuell group as Geaendert.
 */
using System.Collections.Generic;

namespace LANMEVEX.DAL.Models.Gutachten
{
    public class Eingabegruppe : ModelBase
    {
        private string _name;
        private bool _nameAnzeigen;
        private List<Eingabe> _eingaben;

        public Eingabegruppe()
        {
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public bool NameAnzeigen
        {
            get { return _nameAnzeigen; }
            set { SetProperty(ref _nameAnzeigen, value); }
        }

        public List<Eingabe> Eingaben
        {
            get { return _eingaben; }
            set { SetProperty(ref _eingaben, value); }
        }
    }
}
