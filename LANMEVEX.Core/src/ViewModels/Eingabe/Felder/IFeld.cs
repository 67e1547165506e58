/*
 * Field view model contract: its Feld model, its visibility, and events for visibility and status
 * changes.
 */
using System;
using Caliburn.Micro;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public interface IFeld
    {
        Feld Feld { get; }
        bool IstSichtbar { get; }
        event EventHandler SichtbarkeitGeaendert;
        event EventHandler StatusGeaendert;
    }
}
