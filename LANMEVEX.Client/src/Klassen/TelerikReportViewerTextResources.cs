/*
 * Supplies German text to the report viewer through ITextResources; NoPreviewMessage is shown for
 * reports without a preview.
 */
using Telerik.ReportViewer.Wpf;

namespace LANMEVEX.Client.Klassen
{
    /// <summary>
    /// Deutsche Texte der Berichtsansicht.
    /// </summary>
    public class TelerikReportViewerTextResources : ITextResources
    {
        public string NoPreviewMessage
        {
            get { return "Für diesen Bericht ist keine Vorschau verfügbar."; }
        }
    }
}
