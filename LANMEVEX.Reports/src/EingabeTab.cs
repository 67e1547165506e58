namespace LANMEVEX.Reports.FachlicheHilfe
{
    /// <summary>
    /// Unterbericht der fachlichen Hilfe: je Abschnitt (Tab) sein Titel.
    /// </summary>
    public partial class EingabeTab : Telerik.Reporting.Report
    {
        private Telerik.Reporting.DetailSection detail;

        private Telerik.Reporting.TextBox txtTitel;

        public EingabeTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each row shows the Titel of one item from the Abschnitte that FachlicheHilfe assigns as
        /// the data source.
        /// </summary>
        private void InitializeComponent()
        {
            this.detail = new Telerik.Reporting.DetailSection();
            this.txtTitel = new Telerik.Reporting.TextBox();
            this.txtTitel.Name = "txtTitel";
            this.txtTitel.Value = "= Fields.Titel";
            this.detail.Name = "detail";
            this.detail.Items.Add(this.txtTitel);
            this.Items.Add(this.detail);
            this.Name = "EingabeTab";
        }
    }
}
