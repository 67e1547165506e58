/*
 * The root of the help content, holding version strings and the tabs (Abschnitte) with their
 * groups and entries. It is not a ModelBase, so it carries no ID or status and raises no
 * notifications. Its setters are internal to this assembly, and Abschnitte starts as an empty
 * list, not null.
 */
using System.Collections.Generic;

namespace LANMEVEX.DAL.Models.FachlicheHilfe
{
    public class FachlicheHilfe
    {
        private string _gefaVersion;
        private string _vorlagenVersion;
        private List<EingabeTab> _abschnitte;

        public FachlicheHilfe()
        {
            Abschnitte = new List<EingabeTab>();
        }

        public string GEFAVersion
        {
            get { return _gefaVersion; }
            internal set { _gefaVersion = value; }
        }

        public string Vorlagenversion
        {
            get { return _vorlagenVersion; }
            internal set { _vorlagenVersion = value; }
        }

        public List<EingabeTab> Abschnitte
        {
            get { return _abschnitte; }
            internal set { _abschnitte = value; }
        }
    }
}
