/*
 * Gives each test a fresh copy of the shipped template in its own temporary folder, opened through
 * DataAccess unless oeffnen is false. Dispose closes the file if one is still open and deletes the
 * folder. The assembly attribute runs tests one after another, because RegistriereContainer
 * rewrites the static IoC hooks and the shell tests set a process-wide environment variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANMEVEX.DAL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANMEVEX.Tests
{
    /// <summary>
    /// Eine frische Kopie der ausgelieferten Vorlage in einem eigenen Ordner, geöffnet über DataAccess.
    /// </summary>
    public sealed class Vorlagendatei : IDisposable
    {
        public Vorlagendatei(bool oeffnen = true)
        {
            // The "N" format gives 32 hex digits without dashes, so each instance gets a folder no
            // other run uses.
            Ordner = Path.Combine(Path.GetTempPath(), "lanmevex-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Ordner);
            Pfad = Path.Combine(Ordner, "Standort.lanmevex");
            File.Copy(Vorlage, Pfad);
            DataAccess = new DataAccess();
            if (oeffnen)
            {
                // On failure the assertion message shows DataAccess.LetzterFehler.
                Assert.True(DataAccess.DateiOeffnen(Pfad), DataAccess.LetzterFehler);
            }
        }

        public static string Vorlage => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates", "DummyTemp.lanmevex");

        public string Ordner { get; }

        public string Pfad { get; }

        public DataAccess DataAccess { get; }

        /// <summary>
        /// IoC über einen Container mit Ereignis-Aggregator und dieser Datei, wie der Bootstrapper ihn füllt.
        /// </summary>
        public SimpleContainer RegistriereContainer()
        {
            var container = new SimpleContainer();
            container.Singleton<IEventAggregator, EventAggregator>();
            container.Instance<IDataAccess>(DataAccess);
            // The static IoC hooks are replaced on every call, so the most recent container wins
            // for all code that resolves through IoC.
            IoC.GetInstance = container.GetInstance;
            IoC.GetAllInstances = typ => container.GetAllInstances(typ, null);
            IoC.BuildUp = container.BuildUp;
            return container;
        }

        public async Task<DAL.Models.Feld> GibFeld(string eingabeID)
        {
            // Single throws when the input ID yields no field or more than one.
            return (await DataAccess.GibAlleFelderAsync(eingabeID)).Single();
        }

        public void Dispose()
        {
            // The file may already be closed, either after Schliessen in a test or because it was
            // never opened with oeffnen false.
            if (DataAccess.Datei != null)
            {
                DataAccess.DateiSchliessen();
            }

            Directory.Delete(Ordner, true);
        }
    }
}
