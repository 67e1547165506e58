/*
 * Message carrying a Dateiinfo in Datei, set only by its constructor and without any null check.
 */
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.Messages
{
	public class DateiGespeichertMessage
	{
		private Dateiinfo _datei;
	    
		
		public DateiGespeichertMessage(Dateiinfo datei)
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
