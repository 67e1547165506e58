/*
 * A named group of help entries inside a help tab, with a flag for whether the name is shown.
 * Eingabehilfen starts null, and adding to the list raises no notification, since only assigning a
 * new list passes through SetProperty.
 */
using System.Collections.Generic;

namespace LANMEVEX.DAL.Models.FachlicheHilfe
{
    public class Eingabegruppe : ModelBase
    {
        private string _name;
        private bool _nameAnzeigen;
        private List<Eingabe> _eingabehilfen;

        public Eingabegruppe() { }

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

        public List<Eingabe> Eingabehilfen
        {
            get { return _eingabehilfen; }
            set { SetProperty(ref _eingabehilfen, value); }
        }
    }
}
