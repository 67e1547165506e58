/*
 * Message pairing an ID string with a value string; the constructor sets both, and neither can be
 * changed from outside.
 */
namespace LANMEVEX.Core.Messages
{
	public class EingabewertGeaendertMessage
	{
		private string _id;
		private string _wert;
	    
		
		public EingabewertGeaendertMessage(string id, string wert)
	    {
		    ID = id;
		    Wert = wert;
	    }

		public string ID
		{
			get { return _id; }
			private set { _id = value; }
		}

		public string Wert
		{
			get { return _wert; }
			private set { _wert = value; }
		}
	}
}
