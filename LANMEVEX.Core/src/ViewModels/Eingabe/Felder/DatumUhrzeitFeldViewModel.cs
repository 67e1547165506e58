/*
 * Exposes a field's stored text value as a nullable date and time, parsing it on read and
 * formatting it on write, both with the invariant culture.
 */
using System;
using System.Globalization;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Core.ViewModels.Eingabe.Felder
{
    public class DatumUhrzeitFeldViewModel : AbstractFeldViewModelBase
    {
        public DatumUhrzeitFeldViewModel(Feld eingabefeld)
            : base(eingabefeld)
        {
            _log.Info("Auswahlsatz: Feldtyp wird gesetzt.", "");
        }

        public DateTime? DatumUhrzeit
        {
            get
            {
                // A blank or whitespace value reads as no date; any other text that DateTime.Parse
                // cannot read throws a FormatException.
                if (string.IsNullOrWhiteSpace(this.Feld.Wert))
                {
                    return null;
                }
                else
                {
                    return DateTime.Parse(this.Feld.Wert, CultureInfo.InvariantCulture);
                }
            }
            set
            {
                // Writes only on a real change, so clearing an already blank field or setting an
                // equal time leaves Feld.Wert untouched.
                if (value == null)
                {
                    if (!string.IsNullOrWhiteSpace(this.Feld.Wert))
                    {
                        this.Feld.Wert = null;
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(this.Feld.Wert))
                    {
                        this.Feld.Wert = value.Value.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // The invariant text keeps whole seconds only, so a value with
                        // milliseconds never equals the parsed stored one and is written again,
                        // without them.
                        if (value.Value != DateTime.Parse(this.Feld.Wert, CultureInfo.InvariantCulture))
                        {
                            this.Feld.Wert = value.Value.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }

            }

        }
    }
}
