/*
 * Layout direction; values are 1 and 2, so 0 is no member.
 */
namespace LANMEVEX.DAL.Models
{
    public enum Orientierung
    {
        Horizontal = 1,
        Vertikal = 2
    }
}
