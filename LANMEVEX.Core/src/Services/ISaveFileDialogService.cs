/*
 * Save-file dialog settings, including OverwritePrompt, plus ShowDialog returning a nullable bool,
 * so callers depend on an interface rather than a concrete dialog.
 */
namespace LANMEVEX.Core.Services
{
    public interface ISaveFileDialogService
    {
        string Title { get; set; }
        string InitialDirectory { get; set; }
        bool OverwritePrompt { get; set; }
        string Filter { get; set; }
        string FileName { get; set; }
        string DefaultExt { get; set; }
        bool AddExtension { get; set; }
        bool? ShowDialog();
    }
}
