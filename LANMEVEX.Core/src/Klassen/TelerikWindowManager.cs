/*
 * A Caliburn.Micro window manager that shows view models in Telerik RadWindows and wraps
 * RadWindow's alert, confirm and prompt dialogs. ShowDialog and ShowWindow both build the window
 * through ErzeugeFenster. That method locates the view, binds it to the model, applies the
 * settings and attaches a WindowEventBridge. ShowDialog then blocks until the window closes and
 * returns its DialogResult. The static dialog helpers turn a title and message into
 * DialogParameters and map the dialog's Closed result onto callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using App.Internal;
using Caliburn.Micro;
using Telerik.Windows.Controls;

namespace LANMEVEX.Core.Klassen
{
    /// <summary>
    /// Window manager that shows view models in RadWindows and offers the Telerik dialogs.
    /// </summary>
    public class TelerikWindowManager : WindowManager
    {
        public override bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var fenster = ErzeugeFenster(rootModel, context, settings);
            fenster.ShowDialog();
            // DialogResult is read only after ShowDialog has returned, so it holds the value the
            // window closed with.
            return fenster.DialogResult;
        }

        public override void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            ErzeugeFenster(rootModel, context, settings).Show();
        }

        public static void Alert(string title, string message)
        {
            Alert(new DialogParameters { Header = title, Content = message });
        }

        public static void Alert(DialogParameters dialogParameters)
        {
            RadWindow.Alert(dialogParameters);
        }

        /// <summary>
        /// onOK runs when the dialog is confirmed, onCancel otherwise.
        /// </summary>
        public static void Confirm(string title, string message, Action onOK, Action onCancel = null)
        {
            Confirm(new DialogParameters
            {
                Header = title,
                Content = message,
                Closed = (s, e) =>
                {
                    // Any result other than true, whether false or null, goes to onCancel, and a
                    // null onCancel is skipped by ?.Invoke.
                    if (e.DialogResult == true)
                        onOK();
                    else
                        onCancel?.Invoke();
                }
            });
        }

        public static void Confirm(DialogParameters dialogParameters)
        {
            RadWindow.Confirm(dialogParameters);
        }

        public static void Prompt(string title, string message, string defaultPromptResultValue, Action<string> onOK)
        {
            Prompt(new DialogParameters
            {
                Header = title,
                Content = message,
                DefaultPromptResultValue = defaultPromptResultValue,
                Closed = (s, e) =>
                {
                    // Only a confirmed prompt passes the entered text to onOK; a cancelled prompt
                    // calls nothing.
                    if (e.DialogResult == true)
                        onOK(e.PromptResult);
                }
            });
        }

        public static void Prompt(DialogParameters dialogParameters)
        {
            RadWindow.Prompt(dialogParameters);
        }

        /// <summary>
        /// A view that is a RadWindow is shown as it is, any other inside a new RadWindow.
        /// </summary>
        private static RadWindow ErzeugeFenster(object rootModel, object context, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, context);
            var fenster = view as RadWindow ?? new RadWindow { Content = view };
            if (rootModel is IHaveDisplayName)
            {
                // A binding is used instead of a copy, so the header follows later DisplayName
                // changes that the model announces.
                fenster.SetBinding(RadWindow.HeaderProperty, new Binding(nameof(IHaveDisplayName.DisplayName)) { Source = rootModel });
            }

            // The model is bound to the located view, which is not the same object as fenster when
            // the view had to be wrapped.
            ViewModelBinder.Bind(rootModel, view, context);
            ApplySettings(fenster, settings);
            // The bridge is not stored in a variable; it stays reachable only through the event
            // handlers its constructor subscribes.
            new WindowEventBridge(rootModel, fenster);
            return fenster;
        }
    }
}
