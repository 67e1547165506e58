/*
 * Shows a multiple-choice field as a comma-joined summary and opens a separate editor window over
 * the same selection. It builds on the base multiple-choice view model and adds a second listener
 * on the selection collection. After each user-side change, that listener publishes the chosen
 * option IDs through the event aggregator as a BranchenauswahlGeaendertMessage. A reload of the
 * selection from the field value updates the summary but publishes nothing, because the base class
 * sets _auswahlWirdGesetzt while it rebuilds the collection.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using Caliburn.Micro;
using LANMEVEX.Core.Messages;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public class BranchenViewModel : MehrfachauswahlfeldViewModel
    {
        public AuswahlBearbeitenViewModel AuswahlEditor;


        public BranchenViewModel(Feld eingabefeld) : base(eingabefeld)
        {
            // The base constructor has already attached its own handler and loaded the initial
            // selection before this line runs. So that load publishes nothing, and on each later
            // change the base handler runs first and has reset _auswahlWirdGesetzt by the time
            // this one runs.
            Ausgewaehlt.CollectionChanged += this.OnAuswahlGeaendert;

            // The editor gets the same Ausgewaehlt collection, so any change it makes there raises
            // this class's handlers directly.
            AuswahlEditor = new AuswahlBearbeitenViewModel(Feld, Ausgewaehlt);

            // Exactly one of the two visibilities ends up Visible: the box when ShowNormalControl
            // is false, the button when it is true.
            if (ShowNormalControl)
            {
                ShowBoxSol = Visibility.Collapsed;
                ShowButtonSol = Visibility.Visible;
            }
            else
            {
                ShowBoxSol = Visibility.Visible;
                ShowButtonSol = Visibility.Collapsed;
            }
            NotifyOfPropertyChange(() => ShowBoxSol);
            NotifyOfPropertyChange(() => ShowButtonSol);
        }
        public void DebugButton()
        {
            MessageBox.Show(Ausgewaehlt.Count.ToString());
        }
        /// <summary>
        /// Joins the option texts, e.g. texts A and B build ", A, B" and Substring(2) gives "A, B".
        /// Refreshed on each change of Ausgewaehlt.
        /// </summary>
        public string AusgewaehltInhalt
        {
            get
            {
                string inhalt = string.Empty;
                // With no selection the placeholder is returned; otherwise the loop adds at least
                // one ", ", so Substring(2) always has two characters to drop.
                if (this.Ausgewaehlt.Count == 0)
                {
                    inhalt = "(keine Auswahl)";
                }
                else
                {
                    for (int i = 0; i < this.Ausgewaehlt.Count; i += 1)
                    {
                        inhalt = inhalt + ", " + this.Ausgewaehlt[i].Text;
                    }
                    inhalt = inhalt.Substring(2);
                }
                return inhalt;
            }
        }
        //Controls übergreifend für Komponentenanzeige
        private Visibility _showBoxSol;
        public bool ShowNormalControl;
        public Visibility ShowBoxSol { get => _showBoxSol; set => _showBoxSol = value; }


        private Visibility _showButtonSol;
        public Visibility ShowButtonSol { get => _showButtonSol; set => _showButtonSol = value; }

        public void AuswahlBtn()
        {
            var manager = IoC.Get<IWindowManager>();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.Title = "Auswahl bearbeiten";
            settings.WindowStyle = WindowStyle.SingleBorderWindow;
            manager.ShowWindow(this.AuswahlEditor, null, settings);

            // ShowWindow returns without waiting for the window to close, so this refresh covers
            // only the opening; later edits to the shared collection refresh the summary through
            // OnAuswahlGeaendert.
            NotifyOfPropertyChange(() => this.AusgewaehltInhalt);
        }

        private void OnAuswahlGeaendert(object sender, NotifyCollectionChangedEventArgs e)
        {
            _log.Info("Auswahlsatz OnAuswahlGeaendert: " + _auswahlWirdGesetzt.ToString(), "");
            NotifyOfPropertyChange(() => this.AusgewaehltInhalt);

            // Skipped while the base class rebuilds Ausgewaehlt from Feld.Wert, so only direct
            // changes to the collection are published, as option IDs in collection order.
            if (_auswahlWirdGesetzt == false)
            {
                List<string> auswahl = new List<string>();
                foreach (Auswahl item in Ausgewaehlt)
                {
                    auswahl.Add(item.ID);
                }
                _eventAggregator.PublishOnUIThreadAsync(new BranchenauswahlGeaendertMessage(auswahl));
            }
        }

    }
}
