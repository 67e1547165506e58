/*
 * Chooses whether an entry takes date and time, date only, or time only.
 */
namespace LANMEVEX.DAL.Models
{
    public enum DatumUhrzeitEingabeart
    {
        DatumUndUhrzeit = 0,
        NurDatum = 1,
        NurUhrzeit = 2
    }
}
