/*
 * Caliburn.Micro screen titled Druckvorschau that holds a Telerik report source and viewer text
 * resources for the preview view to bind to.
 */
using Caliburn.Micro;

using LANMEVEX.Core;

using Telerik.Reporting;
using Telerik.ReportViewer.Wpf;

namespace LANMEVEX.Client.ViewModels
{
    public class DruckvorschauViewModel : Screen
    {
        #region Attributes
        private readonly ILog _log;
        private ReportSource _reportSource;
        private ITextResources _textResources;
        #endregion

        #region Constructors
        /// <summary>
        /// Shows the given report with the viewer's German texts.
        /// </summary>
        public DruckvorschauViewModel(ReportSource reportSource)
        {
            _log = LogManager.GetLog(GetType());
            // The private setter means the report is fixed once, at construction.
            ReportSource = reportSource;
            // Resolved from the container rather than passed in, so callers only supply the report
            // source.
            TextResources = IoC.Get<ITextResources>();
            DisplayName = "Druckvorschau";
        }
        #endregion

        #region Properties
        public ReportSource ReportSource
        {
            get { return _reportSource; }
            private set
            {
                // Both setters compare references and raise a change notification only when a
                // different object is assigned.
                if (_reportSource != value)
                {
                    _reportSource = value;
                    NotifyOfPropertyChange("ReportSource");
                }
            }
        }

        public ITextResources TextResources
        {
            get { return _textResources; }
            set
            {
                if (_textResources != value)
                {
                    _textResources = value;
                    NotifyOfPropertyChange("TextResources");
                }
            }
        }
        #endregion
    }
}
