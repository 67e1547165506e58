/*
 * Client-side data-entry screen that saves edited fields and remarks and controls whether a PDF
 * may be exported. SpeichernAsync walks every tab's groups and entries, stores changed fields and
 * then changed remarks, and announces the saved file. If storing fails, it logs the error and
 * publishes an error message instead. PdfExport runs only when every tab with entries has all
 * visible mandatory entries filled. It then offers a save before export, writes the PDF on a
 * background task while ExportAktiv is set, and opens the file afterwards on the UI context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using LANMEVEX.Client.Messages;
using LANMEVEX.Client.Models;
using LANMEVEX.Core.Klassen;
using LANMEVEX.Core.Messages;
using LANMEVEX.Core.PDF;
using LANMEVEX.Core.Services;
using LANMEVEX.Core.ViewModels.Eingabe;
using LANMEVEX.Core.ViewModels.Eingabe.Felder;
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;

namespace LANMEVEX.Client.ViewModels.Eingabe
{
	public class DateneingabeViewModel : Core.ViewModels.Eingabe.DateneingabeViewModel
	{
		public DateneingabeViewModel(IWindowManager windowManager, IEventAggregator eventAggregator, IDataAccess dataAccess, ISaveFileDialogService saveFileDialog)
		:base(windowManager, eventAggregator, dataAccess, saveFileDialog)
		{

		}

		public override async Task<bool> SpeichernAsync()
		{
			try
			{
				// Only entries that report changes are visited, and of their fields only those
				// whose status is Geaendert are written.
				List<DAL.Models.Feld> gespeicherteFelder = Items.SelectMany(s => ((EingabeTabViewModel)s).Eingabegruppen)
					.SelectMany(g => g.Eingaben).Where(e => e.HatAenderungen).SelectMany(e => e.Felder)
					.Where(f => f.Feld.Status == Stati.Geaendert).Select(f => f.Feld).ToList();
				// Fields are stored before remarks. If this call throws, the remarks are not
				// stored and the catch block handles the error.
				await _dataAccess.SpeichereEingabenAsync(gespeicherteFelder);
				// Remarks are the entry objects themselves, sent only when the entry has changes
				// and its own status is Geaendert.
				List<DAL.Models.Eingabe> gespeicherteBemerkungen = Items.SelectMany(s => ((EingabeTabViewModel)s).Eingabegruppen)
					.SelectMany(g => g.Eingaben)
					.Where(e => e.HatAenderungen && e.Eingabe.Status == Stati.Geaendert).Select(e => e.Eingabe)
					.ToList();
				await _dataAccess.SpeichereBemerkungenAsync(gespeicherteBemerkungen);
				// The saved message is published only after both stores have succeeded.
				_eventAggregator.PublishOnUIThreadAsync(new DateiGespeichertMessage(_dataAccess.Datei));
				_log.Info("Die Eingaben wurden erfolgreich gespeichert");
				return true;
			}
			catch (Exception ex)
			{
				_log.Error(ex);
				var message = $"Ein Fehler ist aufgetreten:{Environment.NewLine}{ex}";
				_eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(message));
				// Returning false lets callers tell a failed save from a successful one.
				return false;
			}
		}

		public void PdfExport()
		{
			var vollstaendigeTabs = 0;
			BindableCollection<TabUnvollstaendig> tabsMitFehlendenPflichtfeldern = new BindableCollection<TabUnvollstaendig>();
			foreach (IScreen eingabeTab in Items)
			{
				if (eingabeTab is EingabeTabViewModel)
				{
					var tab = eingabeTab as EingabeTabViewModel;
					// A tab with no filled-in entry is skipped entirely, so it counts neither as
					// complete nor as incomplete.
					if (tab.Eingabegruppen.Where(g => g.Eingaben.Where(e => e.EnthaeltEingaben).Count() > 0).Count() > 0)
					{
						// A group is incomplete when its visible mandatory entries outnumber its
						// visible, mandatory, fully filled ones. For example, 3 mandatory entries
						// with 2 filled gives 3 != 2, so the group is incomplete. Hidden entries
						// are ignored.
						int anzGruppenUnvollstaendig = tab.Eingabegruppen.Where(
							g => g.Eingaben.Where(e => e.IstSichtbar).Count(e => e.IstPflicht) !=
								 g.Eingaben.Where(e => e.IstSichtbar).Count(e => e.IstPflicht && e.IstVollstaendigAusgefuellt)).
							Count();
						if (anzGruppenUnvollstaendig == 0)
						{
							vollstaendigeTabs += 1;
						}
						else
						{
							tabsMitFehlendenPflichtfeldern.Add(new TabUnvollstaendig() { TabID = tab.ID, Name = tab.DisplayName });
						}
					}
				}
			}
			_log.Info($"{vollstaendigeTabs} Tabs sind Vollständig ausgefüllt");
			if (tabsMitFehlendenPflichtfeldern.Count > 0)
			{
				_log.Info("PDF Export nicht möglich, Anzeige fehlender Felder");
				foreach (var tab in tabsMitFehlendenPflichtfeldern)
				{
					// Looks up the live tab by the ID that was recorded, to collect its missing
					// details.
					var tabmitfehlenden = (EingabeTabViewModel)Items.Where(t => t.GetType() == typeof(EingabeTabViewModel))
						.Where(t=>((EingabeTabViewModel)t).ID == tab.TabID).FirstOrDefault();

					// Uses the same incompleteness test as the count above, so exactly the groups
					// that made the tab incomplete are listed.
					foreach (var gruppe in tabmitfehlenden.Eingabegruppen.Where(g => g.Eingaben.Where(e => e.IstSichtbar).Count(e => e.IstPflicht) !=
													 g.Eingaben.Where(e => e.IstSichtbar).Count(e => e.IstPflicht && e.IstVollstaendigAusgefuellt)))
					{
						var gruppeTab = new GruppeUnvollstaendig()
						{
							GruppeID = gruppe.Gruppe.ID,
							Name = (gruppe.Gruppe.NameAnzeigen) ? gruppe.Gruppe.Name : null
						};
						// Groups and their entries are nested into the recorded tab, so the list
						// handed to the window carries the full detail.
						tab.Gruppen.Add(gruppeTab);
						foreach (var feld in gruppe.Eingaben.Where(e => e.IstSichtbar && e.IstPflicht && !e.IstVollstaendigAusgefuellt).Select(e => new EingabeUnvollstaendig()
						{
							EingabeID = e.Eingabe.ID,
							Eingabe = e.Eingabe.Beschriftung
						}))
						{
							gruppeTab.Eingaben.Add(feld);
						}
					}
				}
				EingabenUnvollstaendigViewModel eingabenUnvollstaendig = new EingabenUnvollstaendigViewModel(tabsMitFehlendenPflichtfeldern);
				_windowManager.ShowWindow(eingabenUnvollstaendig, null, new Dictionary<string, object>()
				{ {"TopmostWindow", true},
				{"ResizeMode", ResizeMode.CanResizeWithGrip}});
				return;
			}
			// Export needs at least seven complete tabs. For example, six complete tabs and none
			// incomplete ends here with an alert.
			if (vollstaendigeTabs < 7)
			{
				// The first tab without any entries is named, since every tab with entries counted as
				// complete above.
				var tab = Items.Where(t => ((EingabeTabViewModel)t).Eingabegruppen.All(g => !g.Eingaben.Any(e => e.EnthaeltEingaben)))
					.DefaultIfEmpty(Items.First()).First().DisplayName;
				_log.Info($"PDF Export nicht möglich, Tab {tab} nicht vollständig ausgefüllt");
				_windowManager.Alert("Export nicht möglich",
					$"Bitte gehen Sie zum Tab: {tab} und füllen Sie alle PFLICHTFELDER vollständig aus!");
				return;
			}
			bool export = true;
			Action speichern = async () =>
			{
				_log.Info("Speichern vor dem PDF Export");
				await SpeichernAsync();
			};
			// The question is asked only when some tab holds unsaved changes. The first answer
			// cancels the export and saves; the second keeps the export.
			if (Items.Where(t => ((EingabeTabViewModel)t).HatAenderungen).Count() > 0)
			{
				_windowManager.Confirm("Hinweis", $"Es gibt ungesicherte Änderungen!{Environment.NewLine}Möchten Sie vor dem Export abbrechen und den Text vorher speichern?",
					() =>
					{
						export = false;
						speichern();
					},
					() => export = true);
			}
			if (export)
			{
				_eventAggregator.PublishOnUIThreadAsync(new PDFExportMoeglichMessage());
				_saveFileDialog.Title = "Textdokument erstellen";
				_saveFileDialog.DefaultExt = ".pdf";
				_saveFileDialog.Filter = "PDF files (*.pdf)|*.pdf";
				// ShowDialog returns a nullable bool, and only true continues to write the file.
				var result = _saveFileDialog.ShowDialog();
				if (result == true)
				{
					ExportAktiv = true;
					Task.Factory.StartNew(() =>
					{
						try
						{
							//erstellen der Datei
							PdfExportService pdfExport = new PdfExportService();
							// The old file is removed first because FileMode.CreateNew throws when
							// the file already exists.
							if (File.Exists(_saveFileDialog.FileName))
							{
								File.Delete(_saveFileDialog.FileName);
							}
							// The using block closes the stream before the continuation opens the
							// file.
							using (FileStream fstream = new FileStream(_saveFileDialog.FileName, FileMode.CreateNew))
							{
								pdfExport.GeneratePdfRadsch(_dataAccess, fstream);
							}
							_log.Info("PDF Dokument erfolgreich erstellt");
							return true;
						}
						catch (Exception ex)
						{
							string message = $"Fehler beim Erstellen der PDF Datei: {Environment.NewLine}{ex}";
							_log.Error(ex);
							_eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(message));
							return false;
						}
						finally
						{
							// ExportAktiv is reset whether the export succeeded or failed.
							ExportAktiv = false;
						}
					}).ContinueWith(t =>
					{
						// A file that could not be written is not opened; its error is shown already.
						if (!t.Result)
						{
							return;
						}
						try
						{
							// Opens the written PDF with the application the system associates
							// with its type.
							Process.Start(_saveFileDialog.FileName);
						}
						catch (Exception ex)
						{
							var message = $"Der Standardbrowser konnte nicht geöffnet werden!";
							_log.Error(ex);
							_eventAggregator.PublishOnUIThreadAsync(new FehlerMessage(message));
						}

					}, _uiContext);
				}
			}
		}
	}
}
