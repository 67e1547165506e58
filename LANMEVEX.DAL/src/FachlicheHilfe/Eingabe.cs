/*
 * One help entry for an input, holding its label, its help text and a visibility flag. Setters use
 * SetProperty, so only real changes notify listeners and move an Aktuell status to Geaendert.
 */
namespace LANMEVEX.DAL.Models.FachlicheHilfe
{
    public class Eingabe : ModelBase
    {
        private string _beschriftung;
        private string _hilfe;
        private bool _sichtbar;

        public Eingabe() { }

        public string Beschriftung
        {
            get { return _beschriftung; }
            set { SetProperty(ref _beschriftung, value); }
        }

        public string Hilfe
        {
            get { return _hilfe; }
            set { SetProperty(ref _hilfe, value); }
        }

        public bool Sichtbar
        {
            get { return _sichtbar; }
            set { SetProperty(ref _sichtbar, value); }
        }
    }
}
