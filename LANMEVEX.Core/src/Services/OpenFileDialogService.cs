/*
 * Wraps one Microsoft.Win32.OpenFileDialog behind IOpenFileDialogService. Each property reads and
 * writes the dialog's own property, so values set before ShowDialog configure it, and FileName
 * read afterwards holds the chosen path. The same dialog instance is kept for the service's
 * lifetime, so settings and the last file name carry over between calls.
 */
using Microsoft.Win32;

namespace LANMEVEX.Core.Services
{
    public class OpenFileDialogService : IOpenFileDialogService
    {
        private OpenFileDialog _dlg;

        public OpenFileDialogService()
        {
            _dlg = new OpenFileDialog();
        }


        public string Title
        {
            get { return _dlg.Title; }
            set { _dlg.Title = value; }
        }
        public string InitialDirectory
        {
            get { return _dlg.InitialDirectory; }
            set { _dlg.InitialDirectory = value; }
        }
        public string Filter
        { 
            get { return _dlg.Filter; }
            set { _dlg.Filter = value; }
        }
        public string FileName 
        { 
            get { return _dlg.FileName; }
            set { _dlg.FileName = value; }
        }
        public string DefaultExt 
        { 
            get { return _dlg.DefaultExt; }
            set { _dlg.DefaultExt = value; }
        }
        public bool AddExtension 
        { 
            get { return _dlg.AddExtension; }
            set { _dlg.AddExtension = value; }
        }

        /// <summary>
        /// Blocks until the dialog closes; it returns true when a file was confirmed and false when
        /// the dialog was cancelled.
        /// </summary>
        public bool? ShowDialog()
        {
            return _dlg.ShowDialog();
        }
    }
}
