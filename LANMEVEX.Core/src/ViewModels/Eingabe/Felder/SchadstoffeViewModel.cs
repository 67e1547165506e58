/*
 * A multi-select input field whose selection, the inherited Ausgewaehlt collection, is edited in a
 * separate window through AuswahlBearbeitenViewModel. Each change to Ausgewaehlt refreshes the
 * comma-separated display text in AusgewaehltInhalt. Unless the inherited _auswahlWirdGesetzt flag
 * is set, each change also publishes the selected IDs as a SchadstoffeauswahlGeaendertMessage.
 */
using Caliburn.Micro;
using LANMEVEX.DAL.Models;
using LANMEVEX.Core.Messages;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
	public class SchadstoffeViewModel : MehrfachauswahlfeldViewModel
	{
		public AuswahlBearbeitenViewModel SelectionEditor;
		public bool ShowNormalControl = false;

		public SchadstoffeViewModel(LANMEVEX.DAL.Models.Feld eingabefeld)
			: base(eingabefeld)
		{
			Ausgewaehlt.CollectionChanged += SchadstoffeViewModel_CollectionChanged;

			// The editor is handed Ausgewaehlt itself, so any change it makes to that collection
			// reaches the handler subscribed above.
			SelectionEditor = new AuswahlBearbeitenViewModel(this.Feld, Ausgewaehlt);

			// Field initializers run before this body, so ShowNormalControl is false here and both
			// controls start Hidden.
			if (ShowNormalControl)
			{
				ShowBoxSol = System.Windows.Visibility.Visible;
				ShowButtonSol = System.Windows.Visibility.Visible;
			}
			else
			{
				ShowBoxSol = System.Windows.Visibility.Hidden;
				ShowButtonSol = System.Windows.Visibility.Hidden;
			}

			// The two setters raise no change notification, so the new values are announced here.
			NotifyOfPropertyChange(() => ShowButtonSol);
			NotifyOfPropertyChange(() => ShowBoxSol);
		}

		public string AusgewaehltInhalt
		{
			get
			{
				var inhalt = string.Empty;

				// The empty case is handled separately because Substring(2) would throw on the
				// empty string.
				if (Ausgewaehlt.Count == 0)
				{
					inhalt = "";
				}
				else
				{
					for (var index = 0; index < Ausgewaehlt.Count; index++)
					{
						// Each entry gets a ", " prefix and the first two characters are then cut
						// off, so entries A and B give ", A, B" and then "A, B".
						inhalt = inhalt + ", " + Ausgewaehlt[index].Text;
					}
					inhalt = inhalt.Substring(2);
				}
				return inhalt;
			}
		}

		private Visibility _showBoxSol;
		public Visibility ShowBoxSol
		{
			get { return _showBoxSol; }
			set
			{
				_showBoxSol = value;
			}
		}


		private Visibility _showButtonSol;
		public Visibility ShowButtonSol
		{
			get { return _showButtonSol; }
			set
			{
				_showButtonSol = value;
			}
		}

	   public void AuswahlBtn()
	   {
		   var manager = IoC.Get<IWindowManager>();
		  // ExpandoObject implements IDictionary<string, object>, so the dynamic members become
		  // the settings dictionary that ShowWindow accepts.
		  dynamic settings = new System.Dynamic.ExpandoObject();
		  settings.Width = "";

		  settings.WindowStyle = WindowStyle.SingleBorderWindow;
		  manager.ShowWindow(SelectionEditor, null, settings);
				  // Later selection changes reach AusgewaehltInhalt through the CollectionChanged
				  // handler.
				  NotifyOfPropertyChange(() => AusgewaehltInhalt);

	   }
		 
		
		void SchadstoffeViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			NotifyOfPropertyChange(() => AusgewaehltInhalt);

			// While the inherited flag is set, only the display text is refreshed and no message
			// is published.
			if (!_auswahlWirdGesetzt)
			{
				var liste = new List<string>();

				// Each entry is cast to LANMEVEX.DAL.Models.Auswahl, and only its ID goes into the
				// published list.
				foreach (LANMEVEX.DAL.Models.Auswahl auswahl in Ausgewaehlt)
				{
					liste.Add(auswahl.ID);
				}

				_eventAggregator.PublishOnUIThreadAsync(new SchadstoffeauswahlGeaendertMessage(liste));
			}
		}
	}
}
