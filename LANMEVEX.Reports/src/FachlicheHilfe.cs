namespace LANMEVEX.Reports.FachlicheHilfe
{
    public partial class FachlicheHilfe : Telerik.Reporting.Report
    {
        public FachlicheHilfe()
        {
            InitializeComponent();
        }
        private void subReport1_NeedDataSource(object sender, System.EventArgs e)
        {
            Telerik.Reporting.Processing.SubReport processor = ((Telerik.Reporting.Processing.SubReport)(sender));
            DAL.Models.FachlicheHilfe.FachlicheHilfe report = (DAL.Models.FachlicheHilfe.FachlicheHilfe)((Telerik.Reporting.Processing.SubReport)(sender)).DataObject.RawData;
            processor.InnerReport.DataSource = report.Abschnitte;
        }
    }
}
