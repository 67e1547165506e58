/*
 * A text input field that adds nothing to AbstractFeldViewModelBase except a log entry when it is
 * constructed.
 */
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public class TextfeldViewModel : AbstractFeldViewModelBase
    {
        public TextfeldViewModel(Feld eingabefeld) : base(eingabefeld)
        {
            _log.Info("Konstruktor Textfeld");
        }
    }
}
