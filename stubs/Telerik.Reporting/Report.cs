// Stand-in for Telerik Reporting (not served here). A report renderer is not rebuilt: these classes
// only hold what the report code sets.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting
{
    public abstract class ReportItemBase
    {
        public string Name { get; set; }

        public Style Style { get; } = new Style();

        public List<ReportItemBase> Items { get; } = new List<ReportItemBase>();
    }

    public abstract class ReportItem : ReportItemBase
    {
        public PointU Location { get; set; }

        public SizeU Size { get; set; }
    }

    public abstract class TextItemBase : ReportItem
    {
        public bool CanShrink { get; set; }

        public string Value { get; set; }
    }

    public class TextBox : TextItemBase
    {
    }

    public class HtmlTextBox : TextItemBase
    {
    }

    public class Shape : ReportItem
    {
        public object ShapeType { get; set; }

        public bool Stretch { get; set; }
    }

    public class SubReport : ReportItem
    {
        public event EventHandler NeedDataSource;

        public ReportSource ReportSource { get; set; }
    }

    public abstract class ReportSectionBase : ReportItemBase
    {
        public bool CanShrink { get; set; }

        public Unit Height { get; set; }
    }

    public class DetailSection : ReportSectionBase
    {
    }

    public class PageFooterSection : ReportSectionBase
    {
    }

    public class PageSettings
    {
        public BorderStyle BorderStyle { get; } = new BorderStyle();

        public MarginsU Margins { get; set; }

        public System.Drawing.Printing.PaperKind PaperKind { get; set; }
    }

    public class Report : ReportItemBase, ISupportInitialize
    {
        public object DataSource { get; set; }

        public string DocumentName { get; set; }

        public PageSettings PageSettings { get; } = new PageSettings();

        public List<StyleRule> StyleSheet { get; } = new List<StyleRule>();

        public Unit Width { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class Parameter
    {
        public Parameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }

    public abstract class ReportSource
    {
        public List<Parameter> Parameters { get; } = new List<Parameter>();
    }

    public class InstanceReportSource : ReportSource
    {
        public Report ReportDocument { get; set; }
    }

    public class TypeReportSource : ReportSource
    {
        public string TypeName { get; set; }
    }

    public class ObjectDataSourceParameter
    {
        public ObjectDataSourceParameter(string name, Type type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; }

        public Type Type { get; }

        public object Value { get; }
    }

    /// <summary>
    /// Names the data's type and the member that delivers it.
    /// </summary>
    public class ObjectDataSource
    {
        public object DataSource { get; set; }

        public string DataMember { get; set; }

        public string Name { get; set; }

        public List<ObjectDataSourceParameter> Parameters { get; } = new List<ObjectDataSourceParameter>();
    }
}

namespace Telerik.Reporting.Processing
{
    public class DataObject
    {
        public object RawData { get; set; }
    }

    public class Report
    {
        public object DataSource { get; set; }
    }

    public class SubReport
    {
        public Report InnerReport { get; } = new Report();

        public DataObject DataObject { get; } = new DataObject();
    }
}
