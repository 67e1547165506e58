/*
 * Marks list items that carry a settable sort position.
 */
namespace LANMEVEX.DAL.Models
{
    public interface IListenobjekt
    {
        int Sortierung { get; set; }
    }
}
