using Caliburn.Micro;

namespace LANMEVEX.Client.Models
{
    /// <summary>
    /// Ein Tab mit unvollständigen Pflichteingaben und seinen betroffenen Gruppen.
    /// </summary>
    public class TabUnvollstaendig
    {
        public string TabID { get; set; }

        public string Name { get; set; }

        public BindableCollection<GruppeUnvollstaendig> Gruppen { get; } = new BindableCollection<GruppeUnvollstaendig>();
    }
}
