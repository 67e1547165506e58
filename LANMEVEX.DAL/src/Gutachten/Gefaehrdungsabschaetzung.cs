/*
 * The root of a hazard assessment report, holding version strings and the tabs (Abschnitte) with
 * their groups, inputs and fields. It is not a ModelBase, so it has no ID, status or
 * notifications. Its setters are internal, and Abschnitte starts as an empty list.
 */
using System.Collections.Generic;

namespace LANMEVEX.DAL.Models.Gutachten
{
    public class Gefaehrdungsabschaetzung
    {
        private string _gefaVersion;
        private string _vorlagenVersion;
        private List<EingabeTab> _abschnitte;

        public Gefaehrdungsabschaetzung()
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
