/*
 * Kinds of input field, from lookup and hazard potential fields to choice, text, date/time,
 * catalog and table fields. Values run from 1 to 14, so 0 is no member.
 */
namespace LANMEVEX.DAL.Models
{
    public enum Feldarten
    {
        Branchenfeld = 1,
        Abfallartenfeld = 2,
        Schadstoffefeld = 3,
        Auswahlfeld = 4,
        Mehrfachauswahlfeld = 5,
        Entscheidungsfeld = 6,
        Textfeld = 7,
        DatumUhrzeitFeld = 8,
        Branchengefaehrdungspotentialfeld = 9,
        Abfallartengefaehrdungspotentialfeld = 10,
        Schadstoffegefaehrdungspotentialfeld = 11,
        Katalog = 12,
        Auswahlkatalog = 13,
        Tabelle = 14
    }
}
