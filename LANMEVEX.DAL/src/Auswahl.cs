namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Eine Auswahlmöglichkeit eines Feldes; bei Entscheidungen mit Risikostufe.
    /// </summary>
    public class Auswahl
    {
        public string ID { get; set; }

        public string Text { get; set; }

        public Risikostufen? Risiko { get; set; }
    }
}
