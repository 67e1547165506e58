/*
 * A template bundle holding separate lists of tabs, input groups and inputs, plus a version number
 * and an optional distribution date. It is the argument of SpeicherVorlageAsync, and it raises no
 * change notifications.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;

namespace LANMEVEX.DAL.Models
{
    public class Vorlage
    {
        private IList<EingabeTab> _tabs;
        private IList<Eingabegruppe> _eingabegruppen;
        private IList<Eingabe> _eingaben;

        /// <summary>
        /// The lists are created empty here and have private setters, so they are never null.
        /// Callers fill them in place, and Verteilungsdatum stays null until set.
        /// </summary>
        public Vorlage()
        {
            Tabs = new List<EingabeTab>();
            Eingabegruppen = new List<Eingabegruppe>();
            Eingaben = new List<Eingabe>();
        }

        public IList<EingabeTab> Tabs
        {
            get { return _tabs; }
            private set { _tabs = value; }
        }

        public IList<Eingabegruppe> Eingabegruppen
        {
            get { return _eingabegruppen; }
            private set { _eingabegruppen = value; }
        }

        public IList<Eingabe> Eingaben
        {
            get { return _eingaben; }
            private set { _eingaben = value; }
        }

        public int Version { get; set; }

        public DateTime? Verteilungsdatum { get; set; }
    }
}
