namespace LANMEVEX.Client.Messages
{
    /// <summary>
    /// Carries no data; signals that every required input is filled and the PDF export starts.
    /// </summary>
    public class PDFExportMoeglichMessage
    {
    }
}
