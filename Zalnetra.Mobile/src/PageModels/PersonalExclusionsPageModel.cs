/*
 * Builds an HTML fragment from the customer's exclusion entries for display. When the view
 * appears, LoadExclusions fetches the exclusions for the current contract while the busy indicator
 * shows. PrepareExclusionsText then turns the ordered entries into markup and stores it in Html,
 * and the entity's no-exclusions text goes to TopDescription. Each entry's Type code decides how
 * it is rendered: consecutive C and N entries are grouped inside one list, while H and E entries
 * start on a new line.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.PageModels.Base;
using Xamarin.Forms;
using ServiceStatusMessage = Zalnetra.Mobile.Common.RestAPI.ServiceStatusMessage<Zalnetra.Mobile.Common.Entities.Policy.Response.CustomerExclusionDto>;

namespace Zalnetra.Mobile.PageModels
{
    public class PersonalExclusionsPageModel : BasePageModel
    {
        /// <summary>
        /// Type codes compared against ExclusionDto.Type; PrepareExclusionsText and FormattedText
        /// both branch on them.
        /// </summary>
        private const string HEADER_TEXT = "H";
        private const string CONCEPT = "C";
        private const string EXPLANATORY_TEXT = "E";
        private const string NHS_SPECIFIC_TEXT = "N";

        private string _html;
        private string _topDescription;

        public string TopDescription
        {
            get
            {
                return _topDescription;
            }
            set
            {
                _topDescription = value;
                RaisePropertyChanged("TopDescription");
            }
        }
        public string BottomDescription => "Please refer to your Guide for details of any general exclusions";

        public string Html
        {
            get
            {
                return _html;
            }
            set
            {
                _html = value;
                RaisePropertyChanged("Html");
            }
        }

        public PersonalExclusionsPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
            PageTitle = "Personal Exclusions";
        }

        public override async void ViewAppeared()
        {
            // The exclusions are awaited before the base handler runs, so loading finishes first.
            await LoadExclusions();
            base.ViewAppeared();
        }

        #region Service calls
        private async Task LoadExclusions()
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadCustomerExclusions(ContractId.Value);
            // Busy state is cleared before the result is inspected, so it ends on both success and
            // failure.
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                var entity = response.Entity;
                // A successful response with no entity leaves Html and TopDescription unchanged.
                if (entity != null)
                {
                    Html      = PrepareExclusionsText(entity.Exclusions);
                    TopDescription = entity.NoExclusionsText;
                }
            }
            else
            {
                await ValidateFailedServiceRequest(response);
            }
        }
        #endregion

        #region Functions
        private string PrepareExclusionsText(ExclusionDto[] customerExclusions)
        {
            // Null or empty input returns null, which clears Html.
            if (customerExclusions == null || !customerExclusions.Any())
            {
                return null;
            }

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<head>").AppendLine(_font).AppendLine("</head>");

            // These types belong inside a <ul>. Comparing each entry with the previous entry's
            // type shows where a run of list items starts or ends.
            var customerExclusionsType = new[] { CONCEPT, NHS_SPECIFIC_TEXT };
            var previousExclusionsType = string.Empty;

            foreach (var customerExclusion in customerExclusions)
            {
                if (EXPLANATORY_TEXT.Equals(customerExclusion.Type) || HEADER_TEXT.Equals(customerExclusion.Type))
                {
                    // The head block has already been written, so the builder is never empty here
                    // and every E or H entry gets a preceding <br>.
                    if (!string.IsNullOrEmpty(stringBuilder.ToString()))
                    {
                        stringBuilder.AppendLine("<br>");
                    }
                }
                // Example: types H, C, C, E produce <br> and <header>, then <ul> with two <li>,
                // then <br> followed by </ul> (the break is written before the list closes), then
                // the plain E text.
                if (customerExclusionsType.Contains(customerExclusion.Type))
                {
                    if (!customerExclusionsType.Contains(previousExclusionsType))
                    {
                        stringBuilder.AppendLine("<ul>");
                    }
                }
                else
                {
                    if (customerExclusionsType.Contains(previousExclusionsType))
                    {
                        stringBuilder.AppendLine("</ul>");
                    }
                }

                var entry = FormattedText(customerExclusion.Text, customerExclusion.Type);

                stringBuilder.AppendLine(entry);

                previousExclusionsType = customerExclusion.Type;
            }

            return stringBuilder.ToString();
        }
        /// <summary>
        /// Only H and C get wrapping tags. N, E and any unknown type pass through as raw text, so
        /// an N entry sits inside the &lt;ul&gt; without its own &lt;li&gt;.
        /// </summary>
        private string FormattedText(string text, string type)
        {
            switch (type)
            {
                case HEADER_TEXT:
                    return $"<header>{text}</header>";
                case CONCEPT:
                    {
                        return $"<li>{text}</li>";
                    }
                case NHS_SPECIFIC_TEXT:
                case EXPLANATORY_TEXT:
                default:
                    return text;
            }
        }
        #endregion
    }
}
