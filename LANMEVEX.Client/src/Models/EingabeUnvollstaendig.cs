namespace LANMEVEX.Client.Models
{
    /// <summary>
    /// Eine unvollständige Pflichteingabe mit ihrer Beschriftung.
    /// </summary>
    public class EingabeUnvollstaendig
    {
        public string EingabeID { get; set; }

        public string Eingabe { get; set; }
    }
}
