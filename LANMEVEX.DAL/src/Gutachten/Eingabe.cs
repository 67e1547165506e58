/*
 * A single input of the report, holding its label, free-form remarks and the list of fields that
 * carry the entered content.
 */
using System;
using System.Collections.Generic;

namespace LANMEVEX.DAL.Models.Gutachten
{
    public class Eingabe : ModelBase
    {
        private string _beschriftung;
        private string _bemerkungen;
        private List<Feld> _felder;

        public Eingabe()
        {
        }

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

        /// <summary>
        /// True only when Bemerkungen holds non-blank text, so null, empty or whitespace-only all
        /// count as no remarks. Setting Bemerkungen notifies Bemerkungen alone, not this property.
        /// </summary>
        public bool HatBemerkungen
        {
            get { return String.IsNullOrWhiteSpace(Bemerkungen) == false; }
        }

        public List<Feld> Felder
        {
            get { return _felder; }
            set { SetProperty(ref _felder, value); }
        }
    }
}
