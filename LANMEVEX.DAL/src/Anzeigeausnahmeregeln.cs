/*
 * Chooses whether every display exception rule or just one must match.
 */
namespace LANMEVEX.DAL.Models
{
    public enum Anzeigeausnahmeregeln
    {
        AlleRegelnMuessenZutreffen = 1,
        MindestensEineRegelMussZutreffen = 2
    }
}
