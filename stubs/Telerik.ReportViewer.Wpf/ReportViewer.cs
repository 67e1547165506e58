// Stand-in for Telerik's WPF report viewer (Telerik.ReportViewer.Wpf, not served here). A report
// renderer is not rebuilt: the viewer holds its report source and shows the text resources' note.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Telerik.Reporting;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.ReportViewer.Wpf")]

namespace Telerik.ReportViewer.Wpf
{
    /// <summary>
    /// The texts that the viewer shows.
    /// </summary>
    public interface ITextResources
    {
        string NoPreviewMessage { get; }
    }

    public class ReportViewer : ContentControl
    {
        public static readonly DependencyProperty ReportSourceProperty = DependencyProperty.Register(
            "ReportSource", typeof(ReportSource), typeof(ReportViewer), new PropertyMetadata(null));

        public static readonly DependencyProperty TextResourcesProperty = DependencyProperty.Register(
            "TextResources", typeof(ITextResources), typeof(ReportViewer),
            new PropertyMetadata(null, (d, e) => ((ReportViewer)d).Content = (e.NewValue as ITextResources)?.NoPreviewMessage));

        public ReportSource ReportSource
        {
            get { return (ReportSource)GetValue(ReportSourceProperty); }
            set { SetValue(ReportSourceProperty, value); }
        }

        public ITextResources TextResources
        {
            get { return (ITextResources)GetValue(TextResourcesProperty); }
            set { SetValue(TextResourcesProperty, value); }
        }
    }
}
