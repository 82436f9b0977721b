/*
 * Turns a list of cash benefit lines into stacked labels, rebuilt from scratch each time Lines is
 * assigned. Lines that share a LineIndex are merged into one label as consecutive spans. Spans can
 * be bold, and telephone spans are underlined, colored and open a call when tapped.
 */
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Controls.CashBenefitControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationView : ContentView
    {
        public static readonly BindableProperty LinesProperty =
            BindableProperty.Create(propertyName: nameof(Lines),
              returnType: typeof(IList),
              declaringType: typeof(InformationView),
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: (bindable, oldValue, newValue) =>
              {
                  if (bindable is InformationView view)
                  {
                      // Old labels are removed first, so a null or unusable value leaves the
                      // container empty instead of showing stale content.
                      view.MainContainer.Children.Clear();

                      if (newValue is IList list)
                      {
                          // Only a List<CashBenefitLineDto> gets past this cast, and any other
                          // IList gives null. GroupBy keeps keys in first-seen order and keeps
                          // order within each group. For example, LineIndex values 0, 0, 1 give
                          // two labels, the first with two spans.
                          var lineGroups = (list as List<CashBenefitLineDto>)?.GroupBy(k => k.LineIndex, v => v, (k, v) => new { Key = k, Value = v });

                          // Changing items inside the list after assignment does not rebuild the
                          // view. Only assigning a different list raises this callback.
                          if (lineGroups != null)
                          {
                              foreach (var benefit in lineGroups)
                              {
                                  var label = new Label
                                  {
                                      Style = ResourcesHelper.SecondaryBodyStyle
                                  };

                                  var formattedText = new FormattedString();
                                  foreach (var line in benefit.Value)
                                  {
                                      var span = new Span
                                      {
                                          Text = $"{line.Message} "
                                      };

                                      if (line.IsBold)
                                      {
                                          span.FontAttributes = FontAttributes.Bold;
                                      }

                                      if (line.IsTelephoneNumber)
                                      {
                                          span.GestureRecognizers.Add(new TapGestureRecognizer
                                          {
                                              Command = new Command<string>(async (phoneNumber) => {
                                                  await DeviceHelper.Call(phoneNumber);
                                              }),
                                              CommandParameter = line.Message
                                          });
                                          span.TextDecorations = TextDecorations.Underline;
                                          // Uses the "MainBlueOrGrayColor" app resource if it
                                          // exists and falls back to BlueColor otherwise.
                                          span.TextColor = ResourcesHelper.GetColorOrDefault("MainBlueOrGrayColor", ResourcesHelper.BlueColor, Application.Current.Resources);
                                      }

                                      formattedText.Spans.Add(span);
                                  }

                                  label.FormattedText = formattedText;

                                  // One label is added per LineIndex group, in group order.
                                  view.MainContainer.Children.Add(label);
                              }

                          }
                      }
                  }
              });

        public IList Lines
        {
            get { return (IList)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }


        public InformationView()
        {
            InitializeComponent();
        }
    }
}
