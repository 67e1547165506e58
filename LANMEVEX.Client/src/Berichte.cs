using Telerik.Reporting;

namespace LANMEVEX.Client
{
    /// <summary>
    /// Die Berichte des Programms.
    /// </summary>
    internal static class Berichte
    {
        /// <summary>
        /// Die fachliche Hilfe als Bericht.
        /// </summary>
        public static ReportSource Handbuch
        {
            get { return new InstanceReportSource { ReportDocument = new LANMEVEX.Reports.FachlicheHilfe.FachlicheHilfe() }; }
        }
    }
}
