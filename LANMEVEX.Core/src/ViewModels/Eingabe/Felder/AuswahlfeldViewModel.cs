/*
 * Plain selection-field view model. Apart from a log line, all of its behaviour comes from
 * AbstractFeldViewModelBase.
 */
using Caliburn.Micro;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public class AuswahlfeldViewModel : AbstractFeldViewModelBase
    {
        #region Konstruktor

        public AuswahlfeldViewModel(Feld eingabefeld) : base(eingabefeld)
        {
            _log.Info("Erstelle Auswahlfeld");
        }

        #endregion Konstruktor
    }
}
