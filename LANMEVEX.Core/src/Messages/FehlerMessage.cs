/*
 * Message carrying a single string in Fehler, set only by its constructor.
 */
namespace LANMEVEX.Core.Messages
{
	public class FehlerMessage
	{
		private string _fehler;

		public FehlerMessage(string fehler)
		{
			Fehler = fehler;
		}

		public string Fehler
		{
			get { return _fehler; }
			private set { _fehler = value; }
		}
	}
}
