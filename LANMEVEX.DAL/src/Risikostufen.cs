/*
 * A risk effect scale running from clearly lowers at 1 to clearly raises at 5, with 3 as
 * negligible.
 */
namespace LANMEVEX.DAL.Models
{
    public enum Risikostufen
    {
        MindertRisikoDeutlich = 1,
        MindertRisiko = 2,
        BeeinflusstRisikoUnerheblich = 3,
        ErhoehtRisiko = 4,
        ErhoehtRisikoDeutlich = 5
    }
}
