/*
 * Message carrying a string list in Abfallarten. Only the constructor sets it, and it keeps the
 * caller's list reference as given.
 */
using System.Collections.Generic;

namespace LANMEVEX.Core.Messages
{
	public class AbfallartenauswahlGeaendertMessage
	{
		private List<string> _abfallarten;


		public AbfallartenauswahlGeaendertMessage(List<string> abfallarten)
		{
			Abfallarten = abfallarten;
		}

		public List<string> Abfallarten
		{
			get { return _abfallarten; }
			private set { _abfallarten = value; }
		}
	}
}
