/*
 * Hazard levels with no explicit values, so KeineAngabeVerfuegbar is 0 and thus the default.
 */
namespace LANMEVEX.DAL.Models
{
    public enum Gefaehrdungspotentiale
    {
        KeineAngabeVerfuegbar,
        Gering,
        Mittel,
        Hoch
    }
}
