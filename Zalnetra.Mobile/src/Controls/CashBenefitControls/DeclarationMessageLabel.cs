/*
 * A Xamarin.Forms label that turns a declaration message object into formatted text with tappable
 * links. Setting Message to a DecorationMessageDto with non-blank text runs the property-changed
 * callback. The callback splits the text on square brackets and turns each part that matches a
 * link placeholder into a bold, coloured span. For URL, Form and Tap links it adds a tap
 * recognizer whose command is bound to the label's own VisitLinkCommand or OpenFormCommand. A List
 * message then gets a leading bullet, and a Bold message makes every span bold.
 */
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.CashBenefitControls
{
    public class DeclarationMessageLabel : Label
    {
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(
            "Message",
            typeof(object),
            typeof(DeclarationMessageLabel),
            default(object),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Null, any other type, or (below) blank text leaves the current FormattedText as
                // it was.
                if (bindable is DeclarationMessageLabel label
                    && newValue is DecorationMessageDto item)
                {
                    string msg = item.Message;
                    var links = item.MessageLinks;
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        FormattedString fs = new FormattedString();
                        IList<Span> spans;

                        if (links != null && links.Any())
                        {
                            // Both brackets are separators and are dropped, so "Open [f1] now"
                            // gives "Open ", "f1" and " now". A message starting with "[" yields
                            // an empty first part, which still becomes an empty span.
                            var parts = msg.Split('[', ']');
                            foreach (var part in parts)
                            {
                                // The match is an exact, case-sensitive comparison, and the first
                                // link with that placeholder wins. Any part can match, including
                                // text that was outside brackets.
                                var messageLink = links.FirstOrDefault(x => x.Placeholder == part);

                                var span = new Span();
                                if (messageLink != null)
                                {
                                    span.FontSize = 14;
                                    span.Text = messageLink.DisplayMessage;
                                    // The colour is looked up under the resource key, with
                                    // ResourcesHelper.BlueColor passed as the fallback.
                                    span.TextColor = ResourcesHelper.GetColorOrDefault(
                            "MainBlueOrGrayColor",
                            ResourcesHelper.BlueColor,
                            App.Current.Resources);
                                    span.FontAttributes = FontAttributes.Bold;

                                    switch (messageLink.LinkType)
                                    {
                                        // LinkType.URL passes only the Link value to
                                        // VisitLinkCommand; Form and Tap pass the whole link
                                        // object to OpenFormCommand. Any other type gives bold,
                                        // coloured text with no tap action.
                                        case (int)LinkType.URL:
                                            TapGestureRecognizer visitLinkTap = new TapGestureRecognizer
                                            {
                                                CommandParameter = messageLink.Link
                                            };
                                            // The binding source is the label itself, so the
                                            // command comes from its VisitLinkCommand property
                                            // rather than the BindingContext. A command set after
                                            // Message is still picked up.
                                            visitLinkTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("VisitLinkCommand", source: label));
                                            span.GestureRecognizers.Add(visitLinkTap);
                                            break;

                                        case (int)LinkType.Form:
                                        case (int)LinkType.Tap:
                                            // Unlike the URL case, the command parameter is the
                                            // whole link object, so the handler can read its
                                            // placeholder, link and type.
                                            TapGestureRecognizer openFormTap = new TapGestureRecognizer
                                            {
                                                CommandParameter = messageLink
                                            };
                                            openFormTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenFormCommand", source: label));
                                            span.GestureRecognizers.Add(openFormTap);
                                            break;
                                    }
                                }
                                else
                                {
                                    span.Text = part;
                                }
                                fs.Spans.Add(span);
                            }
                        }
                        else
                        {
                            var span = new Span();
                            span.Text = msg;
                            fs.Spans.Add(span);
                        }

                        spans = fs.Spans;
                        // The message type is applied after all spans are built, so the bullet
                        // span inserted at index 0 keeps default styling.
                        switch (item.MessageType)
                        {
                            case (int)MessageType.List:
                                spans.Insert(0, new Span
                                {
                                    Text = $"{'\u2022'} "
                                });
                                break;

                            case (int)MessageType.Bold:
                                // ToList is used only to reach ForEach. The spans it holds are the
                                // same objects, so Bold applies to link and plain spans alike.
                                spans.ToList().ForEach(x =>
                                {
                                    x.FontAttributes = FontAttributes.Bold;
                                });
                                break;
                        }

                        // A new FormattedString is assigned on each change, replacing the earlier
                        // spans and their tap recognizers.
                        label.FormattedText = fs;
                    }
                }
            }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The tap passes this command the link's Link value.
        /// </summary>
        public static readonly BindableProperty VisitLinkCommandProperty = BindableProperty.Create(
            "VisitLinkCommand",
            typeof(ICommand),
            typeof(DeclarationMessageLabel),
            default(ICommand),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The tap passes this command the whole link object, for Form and Tap links.
        /// </summary>
        public static readonly BindableProperty OpenFormCommandProperty = BindableProperty.Create(
            "OpenFormCommand",
            typeof(ICommand),
            typeof(DeclarationMessageLabel),
            default(ICommand),
            defaultBindingMode: BindingMode.TwoWay);

        public DeclarationMessageLabel()
        {

        }

        /// <summary>
        /// The getter casts to DecorationMessageDto, so reading back any other stored type throws
        /// InvalidCastException.
        /// </summary>
        public object Message { get => (DecorationMessageDto)GetValue(MessageProperty); set => SetValue(MessageProperty, value); }
        public ICommand VisitLinkCommand { get => (ICommand)GetValue(VisitLinkCommandProperty); set => SetValue(VisitLinkCommandProperty, value); }
        public ICommand OpenFormCommand { get => (ICommand)GetValue(OpenFormCommandProperty); set => SetValue(OpenFormCommandProperty, value); }
    }
}
