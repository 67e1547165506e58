using System.Collections.Specialized;
using System.Linq;
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    /// <summary>
    /// Multi-selection field of waste types that publishes the chosen option IDs as an
    /// AbfallartenauswahlGeaendertMessage after each change made through the selection.
    /// </summary>
    public class AbfallartenViewModel : MehrfachauswahlfeldViewModel
    {
        public AuswahlBearbeitenViewModel AuswahlEditor;

        public AbfallartenViewModel(Feld eingabefeld) : base(eingabefeld)
        {
            Ausgewaehlt.CollectionChanged += this.OnAuswahlGeaendert;

            AuswahlEditor = new AuswahlBearbeitenViewModel(Feld, Ausgewaehlt);
        }

        /// <summary>
        /// The option texts joined by ", "; refreshed on each change of Ausgewaehlt.
        /// </summary>
        public string AusgewaehltInhalt
        {
            get { return string.Join(", ", Ausgewaehlt.Select(a => a.Text)); }
        }

        public void AuswahlBtn()
        {
            IoC.Get<IWindowManager>().ShowWindow(this.AuswahlEditor);
        }

        private void OnAuswahlGeaendert(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => this.AusgewaehltInhalt);

            // Nothing is published while Ausgewaehlt is rebuilt from Feld.Wert.
            if (_auswahlWirdGesetzt == false)
            {
                _eventAggregator.PublishOnUIThreadAsync(new AbfallartenauswahlGeaendertMessage(Ausgewaehlt.Select(a => a.ID).ToList()));
            }
        }
    }
}
