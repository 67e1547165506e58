/*
 * A help tab holding a title and its groups of help entries. Gruppen starts null and is only
 * replaced through its setter.
 */
using System.Collections.Generic;

namespace LANMEVEX.DAL.Models.FachlicheHilfe
{
    public class EingabeTab : ModelBase
    {
        private string _titel;
        private List<Eingabegruppe> _gruppen;

        public EingabeTab() { }

        public string Titel
        {
            get { return _titel; }
            set { SetProperty(ref _titel, value); }
        }

        public List<Eingabegruppe> Gruppen
        {
            get { return _gruppen; }
            set { SetProperty(ref _gruppen, value); }
        }
    }
}
