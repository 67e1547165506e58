namespace LANMEVEX.Reports.FachlicheHilfe
{
    public partial class FachlicheHilfe : Telerik.Reporting.Report
    {
        public FachlicheHilfe()
        {
            InitializeComponent();
        }
        private void subReportEingabe_NeedDataSource(object sender, System.EventArgs e)
        {
            Telerik.Reporting.Processing.SubReport processor = (Telerik.Reporting.Processing.SubReport)sender;
            // RawData is the row from GibFachlicheHilfe; the cast throws if the data source yields
            // another type.
            DAL.Models.FachlicheHilfe.FachlicheHilfe fachlicheHilfe = (DAL.Models.FachlicheHilfe.FachlicheHilfe)processor.DataObject.RawData;
            processor.InnerReport.DataSource = fachlicheHilfe.Abschnitte;
        }
    }
}
