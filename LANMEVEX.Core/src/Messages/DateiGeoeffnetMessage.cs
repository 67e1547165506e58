/*
 * Message carrying a Dateiinfo in Datei, which only the constructor sets, with no null check.
 */
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.Messages
{
    public class DateiGeoeffnetMessage
    {
		private Dateiinfo _datei;
	    
		
		public DateiGeoeffnetMessage(Dateiinfo datei)
	    {
		    Datei = datei;
	    }

		public Dateiinfo Datei
		{
			get { return _datei; }
			private set { _datei = value; }
		}
    }
}
