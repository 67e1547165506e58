/*
 * Message with no data; receiving the type itself is the signal.
 */
namespace LANMEVEX.Core.Messages
{
    public class DateiGeschlossenMessage
    {
		
    }
}
