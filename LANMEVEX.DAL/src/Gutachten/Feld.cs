/*
 * One field of the report, holding the entered content, optional text above and below it, and an
 * optional risk level.
 */
using System;

namespace LANMEVEX.DAL.Models.Gutachten
{
    public class Feld : ModelBase
    {
        private string _textOben;
        private string _textUnten;
        private string _inhalt;
        private Risikostufen? _risiko;

        public Feld()
        {
        }

        public string TextOben
        {
            get { return _textOben; }
            set { SetProperty(ref _textOben, value); }
        }

        /// <summary>
        /// Checks the backing field, so whitespace-only text counts as absent. A change to TextOben
        /// notifies TextOben only, not this flag.
        /// </summary>
        public bool HatTextOben
        {
            get { return String.IsNullOrWhiteSpace(_textOben) == false; }
        }

        public string TextUnten
        {
            get { return _textUnten; }
            set { SetProperty(ref _textUnten, value); }
        }

        public bool HatTextUnten
        {
            get { return String.IsNullOrWhiteSpace(_textUnten) == false; }
        }

        public string Inhalt
        {
            get { return _inhalt; }
            set { SetProperty(ref _inhalt, value); }
        }

        /// <summary>
        /// Null means no risk level was set. Any Risikostufen value from 1 to 5 makes this true.
        /// </summary>
        public bool HatRisiko
        {
            get { return _risiko != null; }
        }

        public Risikostufen? Risiko
        {
            get { return _risiko; }
            set { SetProperty(ref _risiko, value); }
        }
    }
}
