/*
 * Wraps one Microsoft.Win32.SaveFileDialog behind ISaveFileDialogService. Every property passes
 * straight through to the dialog, so callers configure it before ShowDialog and read FileName
 * afterwards for the chosen target path. The dialog instance is created once in the constructor,
 * so values persist from one ShowDialog call to the next.
 */
using Microsoft.Win32;

namespace LANMEVEX.Core.Services
{
    public class SaveFileDialogService : ISaveFileDialogService
    {
        private SaveFileDialog _dlg;

        public SaveFileDialogService()
        {
            _dlg = new SaveFileDialog();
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
        /// <summary>
        /// When true, the dialog asks for confirmation before an existing file is chosen as the
        /// target.
        /// </summary>
        public bool OverwritePrompt
        {
            get { return _dlg.OverwritePrompt; }
            set { _dlg.OverwritePrompt = value; }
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
        /// Blocks until the dialog closes; true means a target was confirmed, false that the user
        /// cancelled.
        /// </summary>
        public bool? ShowDialog()
        {
            return _dlg.ShowDialog();
        }
    }
}
