/*
 * Message with no data; its type alone signals the event.
 */
namespace LANMEVEX.Core.Messages
{
	public class BewertungGeaendertMessage
	{
		public BewertungGeaendertMessage()
		{
		}
	}
}
