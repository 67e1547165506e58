/*
 * Edit state of a model object. Aktuell is 0, the default, so ModelBase must assign Neu explicitly
 * for new objects.
 */
namespace LANMEVEX.DAL.Models
{
    public enum Stati
    {
        Aktuell = 0,
        Neu = 1,
        Geaendert = 2,
        Geloescht = 3
    }
}
