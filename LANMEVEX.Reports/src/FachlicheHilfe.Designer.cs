namespace LANMEVEX.Reports.FachlicheHilfe {
    using System;
    
    
    public partial class FachlicheHilfe : Telerik.Reporting.Report {
        
        private Telerik.Reporting.DetailSection detail;
        
        private Telerik.Reporting.PageFooterSection pageFooter;
        
        private Telerik.Reporting.SubReport subReportEingabe;
        
        public Telerik.Reporting.ObjectDataSource Datenquelle;
        
        private Telerik.Reporting.Shape shape1;
        
        private Telerik.Reporting.TextBox txtCopyRight2;
        
        private EingabeTab eingabeTab1;
        
        private Telerik.Reporting.SubReport subReportEB;

        private Telerik.Reporting.TextBox txtSeite2;

        private void InitializeComponent() {
            Telerik.Reporting.InstanceReportSource instanceReportSource1 = new Telerik.Reporting.InstanceReportSource();
            Telerik.Reporting.TypeReportSource typeReportSource1 = new Telerik.Reporting.TypeReportSource();
            Telerik.Reporting.Drawing.StyleRule styleRule1 = new Telerik.Reporting.Drawing.StyleRule();
            this.eingabeTab1 = new LANMEVEX.Reports.FachlicheHilfe.EingabeTab();
            this.detail = new Telerik.Reporting.DetailSection();
            this.subReportEingabe = new Telerik.Reporting.SubReport();
            this.subReportEB = new Telerik.Reporting.SubReport();
            this.Datenquelle = new Telerik.Reporting.ObjectDataSource();
            this.pageFooter = new Telerik.Reporting.PageFooterSection();
            this.shape1 = new Telerik.Reporting.Shape();
            this.txtCopyRight2 = new Telerik.Reporting.TextBox();
            this.txtSeite2 = new Telerik.Reporting.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.eingabeTab1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // eingabeTab1
            // 
            this.eingabeTab1.Name = "EingabeTab";
            // 
            // detail
            // 
            this.detail.CanShrink = true;
            this.detail.Height = Telerik.Reporting.Drawing.Unit.Cm(37.343182563781738D);
            this.detail.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.subReportEingabe,
            this.subReportEB});
            this.detail.Name = "detail";
            // 
            // subReportEingabe
            // 
            this.subReportEingabe.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
            this.subReportEingabe.Name = "subReportEingabe";
            this.subReportEingabe.NeedDataSource += new System.EventHandler(this.subReportEingabe_NeedDataSource);
            instanceReportSource1.ReportDocument = this.eingabeTab1;
            this.subReportEingabe.ReportSource = instanceReportSource1;
            this.subReportEingabe.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(18.200000762939453D), Telerik.Reporting.Drawing.Unit.Cm(23.490850448608398D));
            // 
            // subReportEB
            // 
            this.subReportEB.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(23.490850448608398D));
            this.subReportEB.Name = "subReportEB";
            typeReportSource1.Parameters.Add(new Telerik.Reporting.Parameter("RootID", "= Fields.ID"));
            typeReportSource1.Parameters.Add(new Telerik.Reporting.Parameter("Sprache", "= Parameters.Sprache.Value"));
            typeReportSource1.TypeName = "LANMEVEX.Reports.Info.EB.EBReport1, LANMEVEX.Reports, Version=1.1.2.0, Culture=neutral, Pu" +
    "blicKeyToken=null";
            this.subReportEB.ReportSource = typeReportSource1;
            this.subReportEB.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(18D), Telerik.Reporting.Drawing.Unit.Cm(13.852332115173339D));
            // 
            // Datenquelle
            // 
            this.Datenquelle.DataMember = "GibFachlicheHilfe";
            this.Datenquelle.DataSource = typeof(LANMEVEX.DAL.DataAccess);
            this.Datenquelle.Name = "Datenquelle";
            this.Datenquelle.Parameters.AddRange(new Telerik.Reporting.ObjectDataSourceParameter[] {
            new Telerik.Reporting.ObjectDataSourceParameter("istImDesignModus", typeof(bool), "=False")});
            // 
            // pageFooter
            // 
            this.pageFooter.Height = Telerik.Reporting.Drawing.Unit.Cm(1.1178062911238874E-05D);
            this.pageFooter.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.shape1,
            this.txtCopyRight2,
            this.txtSeite2});
            this.pageFooter.Name = "pageFooter";
            this.pageFooter.Style.Visible = false;
            // 
            // shape1
            // 
            this.shape1.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
            this.shape1.Name = "shape1";
            this.shape1.ShapeType = new Telerik.Reporting.Drawing.Shapes.LineShape(Telerik.Reporting.Drawing.Shapes.LineDirection.EastWest);
            this.shape1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(18.200000762939453D), Telerik.Reporting.Drawing.Unit.Cm(0.23999999463558197D));
            this.shape1.Stretch = true;
            this.shape1.Style.BackgroundColor = System.Drawing.Color.Empty;
            this.shape1.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(121)))), ((int)(((byte)(164)))));
            this.shape1.Style.LineColor = System.Drawing.Color.Black;
            // 
            // txtCopyRight2
            // 
            this.txtCopyRight2.CanShrink = false;
            this.txtCopyRight2.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D), Telerik.Reporting.Drawing.Unit.Cm(0.30000001192092896D));
            this.txtCopyRight2.Name = "txtCopyRight2";
            this.txtCopyRight2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(12D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
            this.txtCopyRight2.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(121)))), ((int)(((byte)(164)))));
            this.txtCopyRight2.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
            this.txtCopyRight2.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
            this.txtCopyRight2.Value = "FHi_SelAbschnitte";

            // 
            // txtSeite2
            // 
            this.txtSeite2.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(8.100000381469727D), Telerik.Reporting.Drawing.Unit.Cm(0.30000001192092896D));
            this.txtSeite2.Name = "txtSeite2";
            this.txtSeite2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(10.100000381469727D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
            this.txtSeite2.Style.Color = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(121)))), ((int)(((byte)(164)))));
            this.txtSeite2.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
            this.txtSeite2.Value = "FHi_Seite";
            // 
            // FachlicheHilfe
            // 
            this.DataSource = this.Datenquelle;
            this.DocumentName = "FachlicheHilfe";
            this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.detail,
            this.pageFooter});
            this.Name = "FachlicheHilfe";
            this.PageSettings.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Double;
            this.PageSettings.Margins = new Telerik.Reporting.Drawing.MarginsU(Telerik.Reporting.Drawing.Unit.Cm(1.0079999923706055D), Telerik.Reporting.Drawing.Unit.Cm(1.0079999923706055D), Telerik.Reporting.Drawing.Unit.Cm(1.0079999923706055D), Telerik.Reporting.Drawing.Unit.Cm(1.0079999923706055D));
            this.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Style.LineColor = System.Drawing.Color.Black;
            styleRule1.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
                new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.TextItemBase)),
                new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.HtmlTextBox))});
            styleRule1.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Point(2D);
            styleRule1.Style.Padding.Right = Telerik.Reporting.Drawing.Unit.Point(2D);
            this.StyleSheet.AddRange(new Telerik.Reporting.Drawing.StyleRule[] {
                styleRule1});
            this.Width = Telerik.Reporting.Drawing.Unit.Cm(18.200000762939453D);
            ((System.ComponentModel.ISupportInitialize)(this.eingabeTab1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}
