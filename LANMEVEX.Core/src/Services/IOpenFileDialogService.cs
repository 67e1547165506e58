/*
 * Open-file dialog settings plus ShowDialog returning a nullable bool, so callers depend on an
 * interface rather than a concrete dialog.
 */
namespace LANMEVEX.Core.Services
{
    public interface IOpenFileDialogService
    {
        string Title { get; set; }
        string InitialDirectory { get; set; }
        string Filter { get; set; }
        string FileName { get; set; }
        string DefaultExt { get; set; }
        bool AddExtension { get; set; }
        bool? ShowDialog();
    }
}
