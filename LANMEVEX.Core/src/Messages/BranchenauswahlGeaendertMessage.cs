/*
 * Message carrying a string list in Branchen, set once by the constructor; the caller's list
 * itself is stored.
 */
using System.Collections.Generic;

namespace LANMEVEX.Core.Messages
{
	public class BranchenauswahlGeaendertMessage
	{
		private List<string> _branchen;


		public BranchenauswahlGeaendertMessage(List<string> branchen)
		{
			Branchen = branchen;
		}

		public List<string> Branchen
		{
			get { return _branchen; }
			private set { _branchen = value; }
		}
	}
}
