namespace LANMEVEX.DAL.Models
{
    /// <summary>
    /// Anzeigeausnahme eines Feldes: trifft zu, wenn das Feld mit der ID den Wert hat.
    /// </summary>
    public class Anzeigeausnahme
    {
        /// <summary>
        /// ID des auslösenden Feldes
        /// </summary>
        public string ID { get; set; }

        public string Wert { get; set; }

        public bool IstWahr { get; private set; }

        public bool TrifftZu(string wert)
        {
            IstWahr = wert == Wert;
            return IstWahr;
        }
    }
}
