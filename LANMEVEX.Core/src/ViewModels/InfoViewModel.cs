/*
 * Exposes the program's name, version and version date from IProgrammInfo as read-only properties
 * for the Info screen.
 */
using Caliburn.Micro;
using LANMEVEX.Core.Klassen;
using LANMEVEX.Core.ViewModels.Eingabe;
using LANMEVEX.DAL;
using System;

namespace LANMEVEX.Core.ViewModels
{
    public class InfoViewModel : Screen
    {
        private readonly IProgrammInfo programmInfo;
        
        public InfoViewModel(IProgrammInfo programmInfo)
        {
            this.programmInfo = programmInfo;

            this.DisplayName = "Info";
        }

        public string Name
        {
            get
            {
                return this.programmInfo.Name;
            }
        }

        public string Version
        {
            get
            {
                return this.programmInfo.Version;
            }
        }

        /// <summary>
        /// Converts the stored version time to local time and formats it as two-digit day,
        /// two-digit month and four-digit year separated by dots; returns null when no version date
        /// is set.
        /// </summary>
        public string VersionVom
        {
            get
            {
                if (programmInfo.VersionVom.HasValue)
                    return programmInfo.VersionVom.Value.ToLocalTime().ToString("dd.MM.yyyy");
                else
                    return null;
            }
        }
    }
}
