/*
 * Runs an edit dialog for a multi-valued Feld. Each of the Feld's Auswahlmoeglichkeiten is wrapped
 * in an Item, which is marked selected when the caller's collection already contains it. Toggling
 * an Item adds or removes its Auswahl in that same collection object, so the caller sees the
 * choice directly. SelectedableItems is the filtered, sorted view that is rebuilt from Items on
 * construction, on each FilterText change and on OK.
 */
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    /// <summary>
    /// Die (einfache) Auswahlliste Branchen, Schadstoffe, Abfallarten
    /// </summary>
    public class AuswahlBearbeitenViewModel : Screen
    {
        #region Konstruktor

        /// <summary>
        /// Übergabe der einmaligen Parameter
        /// </summary>
        /// <param name="eingabefeld">Das Eingabefeld</param>
        /// <param name="auswahl">Alle möglichen Werte</param>
        public AuswahlBearbeitenViewModel(Feld eingabefeld, BindableCollection<Auswahl> auswahl)
        {
            _log = LogManager.GetLog(GetType());
            _log.Info($"Erstelle Bearbeitung-{eingabefeld.Feldart}-Ansicht");

            Feld = eingabefeld;
            // The caller's collection is kept by reference, not copied. Item setters write
            // selections straight into it.
            this.ausgewaehlt = auswahl;
            SelectedableItems = new BindableCollection<Item>();
            // The Items field initializer has already run before this body, so Items is non-null
            // here. Each Item starts selected when ausgewaehlt contains its Auswahl.
            Items.AddRange(Feld.Auswahlmoeglichkeiten.Select(e => new Item(e, this, this.ausgewaehlt.Contains(e))));

            // FilterText is still null at this point, so the unfiltered branch fills the initial
            // view.
            FilterItems();

            DisplayName = $"Bearbeiten";
        }

        #endregion Konstruktor

        #region Eigenschaften

        public Feld Feld { get; set; }

        public BindableCollection<Item> SelectedableItems { get; set; }

        public string OKBtnText
        {
            get
            {
                // Items is counted, not SelectedableItems, so selected entries hidden by the
                // filter are still included. Item setters raise this property's change
                // notification.
                return $"Übernehmen ({Items.Where(e => e.IsSelected).Count()} Datensätze)";
            }
        }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                _filterText = value;
                NotifyOfPropertyChange(() => FilterText);
                // Each keystroke rebuilds the whole visible list.
                FilterItems();
            }
        }

        #endregion Eigenschaften

        #region Methoden

        /// <summary>
        /// Filtern der Anzeige
        /// </summary>
        private void FilterItems()
        {
            // Selected entries sort before unselected ones, and then entries are alphabetical by
            // Text. Toggling an Item does not re-sort; the order updates on the next rebuild.
            SelectedableItems.Clear();
            if (string.IsNullOrWhiteSpace(FilterText))
            {
                SelectedableItems.AddRange(Items.OrderByDescending(e => e.IsSelected).ThenBy(e => e.Auswahl.Text));
            }
            else
            {
                SelectedableItems.AddRange(Items.Where(FilterItems).OrderByDescending(e => e.IsSelected).ThenBy(e => e.Auswahl.Text));
            }
        }

        /// <summary>
        /// Schaltfläche: Debugging
        /// </summary>
        public void DebugButton()
        {

            // This shows the number of currently selected Items in a message box.
            MessageBox.Show(Items.Where(e => e.IsSelected).Count().ToString());
        }

        /// <summary>
        /// Schaltfläche OK
        /// </summary>
        public void OK()
        {
            // The close is started but not awaited. The list is then rebuilt, so it is re-sorted
            // by the final selection.
            TryCloseAsync();
            FilterItems();
        }

        #endregion Methoden

        #region Member

        #region Private-Methoden

        /// <summary>
        /// Filter für gewünschte Items
        /// </summary>
        /// <param name="i">Item aus Items</param>
        /// <returns>Ist gewünscht?</returns>
        private bool FilterItems(Item i)
        {
            // This is only reached when FilterText is non-blank, so it is never null here. The
            // match is a case-insensitive substring test. Example: "öl" matches "Heizöl".
            if (i.Auswahl.Text.ToLower().Contains(FilterText.ToLower()))
            {
                return true;
            }
            else
            {
                // Selected entries stay visible even when they do not match, so the current
                // selection is never filtered away.
                return i.IsSelected;
            }
        }

        #endregion Private-Methoden

        /// <summary>
        /// Alle ausgewählten Auswahmöglichkeiten
        /// </summary>
        protected BindableCollection<Auswahl> ausgewaehlt;

        protected readonly ILog _log;

        /// <summary>
        /// Alle Items
        /// </summary>
        private BindableCollection<Item> Items = new BindableCollection<Item>();

        /// <summary>
        /// eingegebener Filtertext
        /// </summary>
        private string _filterText;

        #endregion Member

        #region Private Klassen

        /// <summary>
        /// Gui Wrapper
        /// </summary>
        public class Item : Screen
        {
            #region Konstruktor

            public Item(Auswahl auswahl, AuswahlBearbeitenViewModel parent, bool isSelected)
            {
                // The creating flag makes the IsSelected assignment below only store the value.
                // That keeps the initial state from adding entries to ausgewaehlt again or raising
                // notifications.
                creating = true;
                Auswahl = auswahl;
                this.parent = parent;
                IsSelected = isSelected;
                creating = false;
            }

            #endregion Konstruktor

            #region Eigenschaften

            private AuswahlBearbeitenViewModel parent { get; set; }

            private bool _IsSelected;

            public bool IsSelected
            {
                get { return _IsSelected; }
                set
                {
                    _IsSelected = value;
                    if (!creating)
                    {
                        NotifyOfPropertyChange(() => IsSelected);
                        if (_IsSelected)
                        {
                            // Selecting adds the Auswahl to the caller's collection. Deselecting
                            // removes it only if it is present.
                            parent.ausgewaehlt.Add(Auswahl);
                        }
                        else
                        {
                            if (parent.ausgewaehlt.Contains(Auswahl))
                            {
                                parent.ausgewaehlt.Remove(Auswahl);
                            }
                        }
                        // The parent's button text is refreshed after each toggle so its count
                        // matches.
                        parent.NotifyOfPropertyChange(() => parent.OKBtnText);
                    }
                }
            }

            private Auswahl _Auswahl;

            public Auswahl Auswahl
            {
                get { return _Auswahl; }
                set { _Auswahl = value; }
            }

            #endregion Eigenschaften

            #region Member

            private bool creating = true;

            #endregion Member
        }

        #endregion Private Klassen
    }
}
