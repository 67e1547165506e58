/*
 * Code-behind for a WPF user control that loads its XAML and sets Caliburn.Micro's global log
 * factory to Log.
 */
using System.Windows.Controls;
using Caliburn.Micro;

namespace LANMEVEX.Core.Views.Eingabe.Felder
{
    public partial class AuswahlBearbeitenView : UserControl
    {
        public AuswahlBearbeitenView()
        {
            this.InitializeComponent();
            LogManager.GetLog = type => new Log(type);
        }
    }
}
