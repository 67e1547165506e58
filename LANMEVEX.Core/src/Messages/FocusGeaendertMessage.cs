/*
 * Message object carrying one string ID, fixed at construction because the setter is private.
 */
using System;

namespace LANMEVEX.Core.Messages
{
	public class FocusGeaendertMessage
	{
		/// <summary>
		/// A null id is stored unchanged.
		/// </summary>
		public FocusGeaendertMessage(String id)
		{
			ID = id;
		}

		#region ID

		private String id;

		public String ID
		{
			get { return id; }
			private set { id = value; }
		}

		#endregion
	}
}
