/*
 * Shows a single-choice field and keeps a risk level in step with the chosen option. The
 * constructor reads the risk for the current value, then listens to the field's property changes
 * so that each later change of Wert recomputes it. Risiko raises its own change notification only
 * when the level actually differs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public class EntscheidungsfeldViewModel : AbstractFeldViewModelBase
    {
        public EntscheidungsfeldViewModel(Feld eingabefeld)
            : base(eingabefeld)
        {
            _log.Info("Auswahlsatz: Feldtyp wird gesetzt.", "");
            this.HolRisiko();

            // damit sich das Risiko aktussiert, wenn sich die Wahl ändert

            this.Feld.PropertyChanged += this.AuswahlGeaendert;
        }
        private Risikostufen? risiko;
        public Risikostufen? Risiko
        {
            get { return this.risiko; }
            private set
            {
                //wenn sich die Eigenschaften unterscheiden, wird durch PropertyChanged die VIEW aktualisiert.
                if (this.risiko != value)
                {
                    this.risiko = value;
                    this.NotifyOfPropertyChange(() => this.Risiko);

                }
            }
        }
        public bool HatRisikostufen
        {
            // True as soon as any option has a risk level; it is computed on each read and raises
            // no change notification.
            get { return this.Feld.Auswahlmoeglichkeiten.Where(d => d.Risiko != null).Count() > 0; }
        }
        private void HolRisiko()
        {
            if (string.IsNullOrWhiteSpace(this.Feld.Wert))
            {
                this.Risiko = null;
            }
            else
            {
                // Finds the option whose ID equals the stored value; if none matches, Risiko keeps
                // whatever it held before.
                var auswahl = this.Feld.Auswahlmoeglichkeiten.Where(d => d.ID == this.Feld.Wert).FirstOrDefault();
                if (auswahl != null)
                {
                    this.Risiko = auswahl.Risiko;
                }
            }
        }
        private void AuswahlGeaendert(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Wert")
            {
                this.HolRisiko();
            }
        }
        public void AuswahlEntfernen()
        {
            // If the field raises its Wert change, HolRisiko runs through AuswahlGeaendert and
            // sets Risiko to null.
            this.Feld.Wert = null;
        }

    }
}
