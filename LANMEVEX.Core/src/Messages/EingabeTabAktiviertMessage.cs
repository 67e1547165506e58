/*
 * Message passing an observable collection of IEingabegruppeViewModel in Eingabegruppen. The
 * setter is private, but receivers get the sender's collection instance itself.
 */
using LANMEVEX.Core.ViewModels.Eingabe;
using Caliburn.Micro;

namespace LANMEVEX.Core.Messages
{
    public class EingabeTabAktiviertMessage
    {
		private IObservableCollection<IEingabegruppeViewModel> _eingabegruppen;


		public EingabeTabAktiviertMessage(IObservableCollection<IEingabegruppeViewModel> eingabegruppen)
		{
			Eingabegruppen = eingabegruppen;
		}

		public IObservableCollection<IEingabegruppeViewModel> Eingabegruppen
		{
			get { return _eingabegruppen; }
			private set { _eingabegruppen = value; }
		}
	}
}
