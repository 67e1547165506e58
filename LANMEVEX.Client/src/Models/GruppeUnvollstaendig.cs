using Caliburn.Micro;

namespace LANMEVEX.Client.Models
{
    /// <summary>
    /// Eine Gruppe mit unvollständigen Pflichteingaben; Name ist null, wenn er nicht angezeigt wird.
    /// </summary>
    public class GruppeUnvollstaendig
    {
        public string GruppeID { get; set; }

        public string Name { get; set; }

        public BindableCollection<EingabeUnvollstaendig> Eingaben { get; } = new BindableCollection<EingabeUnvollstaendig>();
    }
}
