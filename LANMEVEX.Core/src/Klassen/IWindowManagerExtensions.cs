/*
 * Extension methods that let any code holding an IWindowManager show Telerik alert, confirm and
 * prompt dialogs. Each overload ignores the windowManager argument and forwards to the matching
 * static method on TelerikWindowManager. The dialogs therefore look and behave the same whichever
 * window manager implementation was injected.
 */
using System;
using Caliburn.Micro;
using Telerik.Windows.Controls;

namespace LANMEVEX.Core.Klassen
{
    public static class IWindowManagerExtensions
    {
        public static void Alert(this IWindowManager windowManager, string title, string message)
        {
            TelerikWindowManager.Alert(title, message);
        }

        public static void Alert(this IWindowManager windowManager, DialogParameters dialogParameters)
        {
            TelerikWindowManager.Alert(dialogParameters);
        }

        /// <summary>
        /// onCancel may be left null; TelerikWindowManager.Confirm then does nothing when the
        /// dialog ends without a true result.
        /// </summary>
        public static void Confirm(this IWindowManager windowManager, string title, string message, Action onOK, Action onCancel = null)
        {
            TelerikWindowManager.Confirm(title, message, onOK, onCancel);
        }

        public static void Confirm(this IWindowManager windowManager, DialogParameters dialogParameters)
        {
            TelerikWindowManager.Confirm(dialogParameters);
        }

        public static void Prompt(this IWindowManager windowManager, string title, string message, string defaultPromptResultValue, Action<string> onOK)
        {
            TelerikWindowManager.Prompt(title, message, defaultPromptResultValue, onOK);
        }

        public static void Prompt(this IWindowManager windowManager, DialogParameters dialogParameters)
        {
            TelerikWindowManager.Prompt(dialogParameters);
        }
    }
}
