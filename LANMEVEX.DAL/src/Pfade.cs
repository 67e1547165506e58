/*
 * Paths passed to the hazard potential lookups, numbered 1 to 4, so 0 is no member.
 */
namespace LANMEVEX.DAL.Models
{
    public enum Pfade
    {
        Boden = 1,
        Grundwasser = 2,
        Oberflaechenwasser = 3,
        Luft = 4
    }
}
