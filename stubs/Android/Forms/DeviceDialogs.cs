// Stands in for the alert, action-sheet and prompt dialogs of Xamarin.Forms.Platform.Android: what a
// page shows with DisplayAlert, DisplayActionSheet or DisplayPromptAsync is handed to the device,
// which answers it when the user taps a button.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zalnetra.Stubs
{
    /// <summary>
    /// A dialog open on the device.
    /// </summary>
    public sealed class DeviceDialog
    {
        private readonly Func<string, bool> _answer;

        internal DeviceDialog(string kind, string title, string message, IEnumerable<string> buttons, Func<string, bool> answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToList();
            _answer = answer;
        }

        /// <summary>
        /// "alert", "sheet" or "prompt".
        /// </summary>
        public string Kind { get; }

        public string Title { get; }

        public string Message { get; }

        /// <summary>
        /// The buttons, in the order shown.
        /// </summary>
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>
        /// Taps a button (for a prompt, any text other than its cancel button is entered and
        /// accepted). False if the alert or sheet has no such button.
        /// </summary>
        public bool Answer(string button)
        {
            if (!_answer(button))
            {
                return false;
            }

            lock (DeviceDialogs.Open)
            {
                DeviceDialogs.Open.Remove(this);
            }

            return true;
        }
    }

    /// <summary>
    /// The dialogs open on the device, oldest first.
    /// </summary>
    public static class DeviceDialogs
    {
        private static readonly object _subscriber = new object();

        public static List<DeviceDialog> Open { get; } = new List<DeviceDialog>();

        internal static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (page, args) =>
                Add(new DeviceDialog("alert", args.Title, args.Message, new[] { args.Accept, args.Cancel }, button =>
                {
                    if (button != args.Accept && button != args.Cancel)
                    {
                        return false;
                    }

                    args.Result.TrySetResult(button == args.Accept);
                    return true;
                })));

            MessagingCenter.Subscribe<Page, ActionSheetArguments>(_subscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                var buttons = new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Cancel }).ToList();
                Add(new DeviceDialog("sheet", args.Title, null, buttons, button =>
                {
                    if (!buttons.Contains(button))
                    {
                        return false;
                    }

                    args.Result.TrySetResult(button);
                    return true;
                }));
            });

            MessagingCenter.Subscribe<Page, PromptArguments>(_subscriber, Page.PromptSignalName, (page, args) =>
                Add(new DeviceDialog("prompt", args.Title, args.Message, new[] { args.Accept, args.Cancel }, text =>
                {
                    args.Result.TrySetResult(text == args.Cancel ? null : text);
                    return true;
                })));
        }

        private static void Add(DeviceDialog dialog)
        {
            lock (Open)
            {
                Open.Add(dialog);
            }
        }
    }
}
