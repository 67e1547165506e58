using Caliburn.Micro;
using LANMEVEX.Client.Models;

namespace LANMEVEX.Client.ViewModels.Eingabe
{
    /// <summary>
    /// Liste der Tabs, Gruppen und Eingaben, deren Pflichtfelder vor dem PDF-Export fehlen.
    /// </summary>
    public class EingabenUnvollstaendigViewModel : Screen
    {
        public EingabenUnvollstaendigViewModel(BindableCollection<TabUnvollstaendig> tabs)
        {
            IncompleteList = tabs;
            DisplayName = "Unvollständige Pflichteingaben";
        }

        public BindableCollection<TabUnvollstaendig> IncompleteList { get; }
    }
}
