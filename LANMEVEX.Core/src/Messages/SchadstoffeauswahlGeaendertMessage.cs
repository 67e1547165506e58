/*
 * Message carrying a string list in Schadstoffe; SchadstoffeViewModel fills it with the IDs of the
 * selected Auswahl entries.
 */
using System.Collections.Generic;

namespace LANMEVEX.Core.Messages
{
	public class SchadstoffeauswahlGeaendertMessage
	{
		private List<string> _schadstoffe;
	    
		
		public SchadstoffeauswahlGeaendertMessage(List<string> schadstoffe)
	    {
		    Schadstoffe = schadstoffe;
	    }

		public List<string> Schadstoffe
		{
			get { return _schadstoffe; }
			private set { _schadstoffe = value; }
		}
	}
}
