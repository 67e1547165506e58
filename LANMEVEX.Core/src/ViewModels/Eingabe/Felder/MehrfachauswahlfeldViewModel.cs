/*
 * Keeps two things in step in both directions: a multiple-choice field's stored value, a
 * '|'-separated list of option IDs, and a bindable collection of the matching option objects. A
 * change of Feld.Wert rebuilds the collection, and a change of the collection writes a new joined
 * value back to Feld.Wert. The shared flag _auswahlWirdGesetzt is set while either direction runs,
 * so the change each one causes in the other is ignored instead of bouncing back. Derived classes
 * read the same flag to tell reloads from user changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LANMEVEX.DAL.Models;
using Caliburn.Micro;


namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public class MehrfachauswahlfeldViewModel : AbstractFeldViewModelBase
    {
        protected bool _auswahlWirdGesetzt;


        public MehrfachauswahlfeldViewModel(Feld eingabefeld)
            : base(eingabefeld)
        {
            _log.Info("Auswahlsatz: Feldtyp wird gesetzt.", "");

            this.Feld.PropertyChanged += this.OnWertGeaendert;

            this.Ausgewaehlt = new BindableCollection<Auswahl>();
            // Loads the initial selection before the collection handler is attached, so filling it
            // does not write the value back to Feld.Wert.
            OnWertGeaendert(); //auswahl update 

            this.Ausgewaehlt.CollectionChanged += this.OnAuswahlGeaendert;

        }


        /// <summary>
        /// Runs only when the garbage collector finalizes the object, and detaches both handlers.
        /// </summary>
        ~MehrfachauswahlfeldViewModel()
        {
            _log.Info("Auswahlsatz: Handles und Listener werden bereinigt!", "");
            this.Feld.PropertyChanged -= this.OnWertGeaendert;
            this.Ausgewaehlt.CollectionChanged -= this.OnAuswahlGeaendert;
        }

        private BindableCollection<Auswahl> ausgewaehlt;
        public BindableCollection<Auswahl> Ausgewaehlt
        {
            get { return ausgewaehlt; }
            private set { ausgewaehlt = value; }
        }




        private void OnWertGeaendert()
        {

            if (!string.IsNullOrWhiteSpace(this.Feld.Wert))
            {
                // Empty pieces are dropped and IDs without a matching option are skipped: with
                // options a and b, the value 'a||x' selects only a. A repeated ID adds the same
                // option twice.
                var ausgewaehlteWerte = this.Feld.Wert.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                Auswahl gefundeneAuswahl = null;

                foreach (var ausgewaehlteWert in ausgewaehlteWerte)
                {
                    gefundeneAuswahl = this.Feld.Auswahlmoeglichkeiten.Where(a => a.ID == ausgewaehlteWert).FirstOrDefault();
                    if (gefundeneAuswahl != null)
                    {
                        this.Ausgewaehlt.Add(gefundeneAuswahl);
                    }
                }
            }
        }

        private void OnWertGeaendert(object sender, PropertyChangedEventArgs e)
        {
            _log.Info("Auswahlsatz OnWertGeaendert: " + _auswahlWirdGesetzt.ToString(), "");

            if (_auswahlWirdGesetzt == false)
            {

                if (e.PropertyName == "Wert")
                {
                    _auswahlWirdGesetzt = true;

                    _log.Info("Auswahlsatz OnWertGeaendert: Auswahlsatz wird gesetzt: " + _auswahlWirdGesetzt.ToString(), "");

                    if (string.IsNullOrWhiteSpace(this.Feld.Wert))
                    {
                        this.Ausgewaehlt.Clear();
                        _log.Info(this.Feld.ID + " auf leer gesetzt!", "");
                    }
                    else
                    {
                        // Every Clear and Add raises CollectionChanged, which OnAuswahlGeaendert
                        // ignores while the flag is set. So no half-built list is written back,
                        // and an unknown ID stays in the value: 'a|x' leaves only a in the
                        // collection, while Wert remains 'a|x'.
                        this.Ausgewaehlt.Clear();
                        var ausgewaehlteWerte = this.Feld.Wert.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                        Auswahl gefundeneAuswahl = null;

                        foreach (var ausgewaehlteWert in ausgewaehlteWerte)
                        {
                            gefundeneAuswahl = this.Feld.Auswahlmoeglichkeiten.Where(a => a.ID == ausgewaehlteWert).FirstOrDefault();
                            if (gefundeneAuswahl != null)
                            {
                                this.Ausgewaehlt.Add(gefundeneAuswahl);
                            }
                        }
                        _log.Info(this.Feld.ID + " auf " + this.Feld.Wert + " gesetzt!", "");

                    }
                    _auswahlWirdGesetzt = false;
                    _log.Info("Auswahlsatz OnWertGeaendert: Auswahlsatz wird gesetzt: " + _auswahlWirdGesetzt.ToString(), "");

                }
            }
        }

        private void OnAuswahlGeaendert(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _log.Info("Auswahlsatz OnAuswahlGeaendert: " + _auswahlWirdGesetzt.ToString(), "");

            //Auswahlsatz kommt zweimal hier durch, deshalb ", wird gesetzt"
            if (_auswahlWirdGesetzt == false)
            {

                _auswahlWirdGesetzt = true;

                _log.Info("Auswahlsatz OnAuswahlGeaendert: Auswahlsatz wird gesetzt: " + _auswahlWirdGesetzt.ToString(), "");
                //controls übergreifend mehrfachauswahl setzen
                string wert = "";

                foreach (var item in this.Ausgewaehlt)
                {
                    // Options a and b build 'a|b|', and removing the last character gives 'a|b';
                    // an empty collection writes an empty string, not null.
                    wert += item.ID + "|";
                }

                if (!string.IsNullOrEmpty(wert))
                {
                    wert = wert.Remove(wert.Length - 1);
                }
                // This write raises the field's Wert change, which OnWertGeaendert skips because
                // the flag is still set.
                this.Feld.Wert = wert;

                _auswahlWirdGesetzt = false;
                _log.Info("Auswahlsatz OnAuswahlGeaendert: Auswahlsatz wird gesetzt: " + _auswahlWirdGesetzt.ToString(), "");
                _log.Info(this.Feld.ID + " Feldwert verändert auf: " + this.Feld.Wert + "!", "");
            }
        }
    }
}
