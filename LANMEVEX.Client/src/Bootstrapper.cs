/*
 * Sets up the Caliburn.Micro application around one SimpleContainer. The constructor makes WPF
 * elements format text in the current culture, then calls Initialize, which runs Configure. It
 * then hooks logging of unhandled dispatcher exceptions and of application exit. Configure creates
 * the local application data folder and a daily trace log, then registers services, instances and
 * per-request view models. GetInstance, GetAllInstances and BuildUp all resolve through that
 * container. OnStartup prunes one old file when the folder holds more than ten, adds a
 * RadTabControl binding convention and shows ShellViewModel as the root view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Reflection;

using Caliburn.Micro;

using LANMEVEX.Client.ViewModels;
using LANMEVEX.Client.ViewModels.Eingabe;
using LANMEVEX.Client.Views;
using LANMEVEX.Core;
using LANMEVEX.Core.Klassen;
using LANMEVEX.Core.Services;
using LANMEVEX.Core.ViewModels;
using LANMEVEX.Core.ViewModels.Eingabe;
using LANMEVEX.DAL;

using Telerik.ReportViewer.Wpf;
using Telerik.Windows.Controls;

namespace LANMEVEX.Client
{
    /// <summary>Konfigurierung des IoC-Containers sowie Start der Anwendung.</summary>
    /// <remarks>Alle verwendeten Services wie ILog sowie Singletons werden ebenda registriert.
    /// Resultiert im weiteren Verlauf aus einem Requirement die Registrierung weiterer Dienste
    /// so sind diese ebenda zeitnah vorzunehmen.</remarks>
    public class Bootstrapper : BootstrapperBase
    {
        #region Attributes
        /// <summary>
        /// Null until Configure runs inside Initialize; every resolve override below depends on it.
        /// </summary>
        private SimpleContainer _container;
        private readonly ILog _log;
        /// <summary>
        /// Set in Configure and read again in OnStartup, so Configure must run first.
        /// </summary>
        private string _anwendungsdatenPfad;
        #endregion

        #region Constructors
        /// <summary>
        /// Passing true lets the base class attach to the running Application's events, so
        /// OnStartup is called at application startup.
        /// </summary>
        public Bootstrapper() : base(true)
        {
            // Without this override, WPF elements format bound dates and numbers as en-US;
            // overriding for FrameworkElement and TextElement makes them follow the current
            // culture. OverrideMetadata works only once per type per process.
            System.Windows.Markup.XmlLanguage xmlLanguage =
                System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
            FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(xmlLanguage));
            FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(System.Windows.Documents.TextElement),
                    new FrameworkPropertyMetadata(xmlLanguage));

            // Runs Configure before the next lines, so the container, the trace listener and the
            // LogManager factory already exist.
            Initialize();

            // Created after Initialize, so LogManager.GetLog already returns the Log type assigned
            // in Configure.
            _log = LogManager.GetLog(GetType());
            // The handler only logs and leaves Handled false, so WPF's default handling of the
            // exception still follows.
            System.Windows.Application.Current.DispatcherUnhandledException += Auswerten_Exception;
            System.Windows.Application.Current.Exit += Exit;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Caliburn.Micro looks for views that match view models only in these two assemblies.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] {
                GetType().GetTypeInfo().Assembly,
                typeof(StatusbarViewModel).Assembly
            };
        }

        protected override void Configure()
        {
            _container = new SimpleContainer();

            // **** Resourcenpfad anlege
            _anwendungsdatenPfad = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Definitionen.BasisordnerName);
            // The folder holds the daily trace files that OnStartup later counts and prunes.
            if (!Directory.Exists(_anwendungsdatenPfad))
            {
                Directory.CreateDirectory(_anwendungsdatenPfad);
            }

            // **** Konfiguration zur Verwendung von Schichttracern
            var SchichttracerinformationenLogschalter = new TraceSwitch(
                                                            "DEBACOMPLETESchichtenTrace",
                                                            "Zeilenspezifischer Trace-Switch für die Informationen",
                                                            "Off"
                                                        );
            // **** Logschalter als Singleton für den Container
            _container.RegisterInstance(typeof(TraceSwitch), "Logschalter", SchichttracerinformationenLogschalter);

            // The file name starts with the current date in yyyyMMdd form, so all starts on one
            // day share a file. Sorting these names also sorts them by age.
            var listener = new TextWriterTraceListener(Path.Combine(_anwendungsdatenPfad, DateTime.Now.ToString("yyyyMMdd") + "_LANMEVEX_COMPLETE.log"));
            Trace.Listeners.Add(listener);
            // Flushes each trace write immediately, so entries reach the file even if the process
            // ends abruptly.
            Trace.AutoFlush = true;

            // From here on every LogManager.GetLog call, including the one for _log and those in
            // view models, yields a Log.
            LogManager.GetLog = type => new Log(type);
            
            // **** Verwaltungsklasse für die Fenster
            _container.Singleton<IWindowManager, TelerikWindowManager>();
            // **** Verwaltungsklasse für Events
            _container.Singleton<IEventAggregator, EventAggregator>();
            // **** Verwaltungsklasse für die EF-Entitaeten
            _container.Singleton<IDataAccess, DataAccess>();
            // **** Systemparameter
            var systemparameter = new Systemparameter();
            // ShellView reads this size when it loads and applies it as its width and height.
            systemparameter.NormaleFenstergroesse = new Size(700, 750);
            // The null key means the instance is resolved by type alone.
            _container.RegisterInstance(typeof(Systemparameter), null, systemparameter);
            // **** Programminformationen
            var programmInfo = new LANMEVEX.Client.Klassen.ProgrammInfo();
            _container.RegisterInstance(typeof(IProgrammInfo), null, programmInfo);

            // Per-request registrations create a new instance on each resolution. Interface pairs
            // below map the interface to that concrete class.
            _container.PerRequest<ShellViewModel>();

            _container.PerRequest<LANMEVEX.Client.ViewModels.Eingabe.DateneingabeViewModel>();
            _container.PerRequest<IEingabeTabViewModel, EingabeTabViewModel>();
            _container.PerRequest<IEingabegruppeViewModel, EingabegruppeViewModel>();
            _container.PerRequest<IEingabeViewModel, EingabeViewModel>();
            _container.PerRequest<IFachlicheHilfeViewModel, FachlicheHilfeViewModel>();
            _container.PerRequest<StatusbarViewModel>();
            _container.PerRequest<InfoViewModel>();
            _container.PerRequest<ISaveFileDialogService, SaveFileDialogService>();
            _container.PerRequest<IOpenFileDialogService, OpenFileDialogService>();
            // DruckvorschauViewModel resolves this through IoC.Get, so each preview gets its own
            // instance.
            _container.PerRequest<ITextResources, Klassen.TelerikReportViewerTextResources>();

            // Loads the dark colour variation for the Telerik VisualStudio2013 theme before any
            // view is shown.
            Telerik.Windows.Controls.VisualStudio2013Palette.LoadPreset(Telerik.Windows.Controls.VisualStudio2013Palette.ColorVariation.Dark);
        }

        protected override object GetInstance(Type service, string key)
        {
            return _container.GetInstance(service, key);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            // The null key asks for every registration of the service type.
            return _container.GetAllInstances(service, null);
        }

        protected override void BuildUp(object instance)
        {
            _container.BuildUp(instance);
        }

        /// <summary>
        /// The count includes every file in the folder. With 12 files, only the first path in
        /// sorted order is deleted, leaving 11. Each start removes at most one file.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            var resourcenFiles = Directory.GetFiles(_anwendungsdatenPfad);
            if (resourcenFiles.Length > 10)
            {
                var aeltesteTraceDatei = resourcenFiles.OrderBy(rf => rf).First();
                _log.Info($"{aeltesteTraceDatei} wird gelöscht ...");
                try
                {
                    // A failed delete is logged and startup continues.
                    File.Delete(aeltesteTraceDatei);
                }
                catch (Exception ex)
                {
                    _log.Error(ex);
                }
            }

            // A RadTabControl whose name matches a view model collection gets its ItemsSource
            // bound. Its SelectedItem property is used as the convention's value and
            // SelectionChanged as its event.
            ConventionManager.AddElementConvention<RadTabControl>(ItemsControl.ItemsSourceProperty, "SelectedItem", "SelectionChanged").ApplyBinding =
                        (viewModelType, path, property, element, convention) =>
                        {
                            // Returns false when ItemsSource is already bound or set in XAML,
                            // leaving the control untouched.
                            if (!ConventionManager.SetBindingWithoutBindingOrValueOverwrite(viewModelType, path, property, element, convention, ItemsControl.ItemsSourceProperty))
                                return false;

                            var itemsControl = (RadTabControl)element;

                            // A default template is added only when the view sets neither template
                            // nor selector. For a List<SomeViewModel> the item type is a class, so
                            // each tab's content is resolved as a view. Value types and strings
                            // are left as they are.
                            if (itemsControl.ContentTemplate == null && itemsControl.ContentTemplateSelector == null)
                            {
                                if (property.PropertyType.IsGenericType)
                                {
                                    var itemType = property.PropertyType.GetGenericArguments().First();

                                    if (!itemType.IsValueType && !typeof(string).IsAssignableFrom(itemType))
                                        itemsControl.ContentTemplate = ConventionManager.DefaultItemTemplate;
                                }
                            }

                            // Binds SelectedItem to a matching selection property on the view
                            // model, if one exists.
                            ConventionManager.ConfigureSelectedItem(element, Selector.SelectedItemProperty, viewModelType, path);

                            // Tab headers get the default header template only when
                            // DisplayMemberPath is unset, so an explicit display member wins.
                            if (string.IsNullOrEmpty(itemsControl.DisplayMemberPath))
                            {
                                ConventionManager.ApplyHeaderTemplate(itemsControl, ItemsControl.ItemTemplateProperty, ItemsControl.ItemTemplateSelectorProperty, viewModelType);
                            }

                            return true;
                        };

            // Opens the root window through the registered IWindowManager, which is
            // TelerikWindowManager.
            DisplayRootViewFor<ShellViewModel>();
        }
        #endregion

        #region Eventhandler
        private void Auswerten_Exception(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Der Dispatcher hat keine klare Aussage zu dem Exception-Typ. Startet sich ggf. 
            // selber und schaltet die Anwendung ab. Hier wird die Weiterverarbeitung der Exception gesteuert.
            _log.Error(e.Exception);
        }

        /// <summary>
        /// Logs the exit code the application ends with.
        /// </summary>
        private void Exit(object sender, ExitEventArgs e)
        {
            _log.Info($"E N D E { e.ApplicationExitCode }");
        }
        #endregion
    }
}
