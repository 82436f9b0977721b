/*
 * Presents the result of a medical claim. Prepare reads the outcome parameter once and splits its
 * pipe-delimited question text into a colour name and a description. It strips HTML tags from that
 * description and from each answer, then sets the bound properties. The chosen colour also decides
 * Authorised, which is true only for green. The finish command returns to the tabbed menu with the
 * claims tab selected.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.Medical
{
    public class MedicalClaimOutcomePageModel : BasePageModelProcess<MedicalClaimOutcomeParameter>
    {
        private string _claimReference;
        private ICommand _finishedCommand;
        private string _basedInformationDescription;
        private Color _outcomeColor;
        private string _initialDescription;
        private bool authorised;
        private Color _basedInformationDescriptionColor;

        public string ClaimReference
        {
            // The getter adds the label only when a reference exists; an empty or whitespace
            // reference yields an empty string, so the view shows nothing.
            get => !string.IsNullOrWhiteSpace(_claimReference) ? "Your Claim reference is: " + _claimReference : "";
            set
            {
                _claimReference = value;
                this.RaisePropertyChanged(nameof(ClaimReference));
            }
        }

        public string InitialDescription
        {
            get => _initialDescription;
            set
            {
                _initialDescription = value;
                this.RaisePropertyChanged(nameof(InitialDescription));
            }
        }

        public string BasedInformationDescription
        {
            get => _basedInformationDescription;
            set
            {
                _basedInformationDescription = value;
                this.RaisePropertyChanged(nameof(BasedInformationDescription));
            }
        }

        public Color OutcomeColor
        {
            get => _outcomeColor;
            set
            {
                _outcomeColor = value;
                this.RaisePropertyChanged(nameof(OutcomeColor));
            }
        }

        public Color BasedInformationDescriptionColor
        {
            get => _basedInformationDescriptionColor;
            set
            {
                _basedInformationDescriptionColor = value;
                this.RaisePropertyChanged(nameof(BasedInformationDescriptionColor));
            }
        }

        public bool Authorised
        {
            get => authorised;
            set
            {
                authorised = value;
                RaisePropertyChanged(nameof(Authorised));
            }
        }

        public MedicalClaimOutcomePageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            this.IsBackArrowVisible = false;
        }

        public override void Prepare(MedicalClaimOutcomeParameter parameter)
        {
            base.Prepare(parameter);
            this.ClaimReference = parameter.ReferencerClaim;

            if (!string.IsNullOrWhiteSpace(parameter.QuestionText))
            {
                // The segment count picks the layout. With three segments the middle one is the
                // colour, with two the first one is, and with one only a description is given and
                // orange is used. For example, 'x|Red|Declined' gives red and 'Declined'. Four or
                // more segments show an error alert and leave the colour and description
                // unchanged.
                var values = parameter.QuestionText.Split('|');

                if (values.Count() == 3)
                {
                    OutcomeColor = GetColor(values[1]);
                    InitialDescription = values[2];
                }
                else if (values.Count() == 2)
                {
                    OutcomeColor = GetColor(values[0]);
                    InitialDescription = values[1];
                }
                else if (values.Count() == 1)
                {
                    OutcomeColor = ResourcesHelper.OrangeColor;
                    InitialDescription = values[0];
                }
                else
                {
                    AlertHelper.ErrorDisplayAlert("We\'re very sorry that an error has occurred. Please try again or contact us and we\'ll help resolve this issue", AlertType.Error);
                }
            }
            // This runs even when the question text is blank; in that case OutcomeColor was not
            // set here, and Authorised follows whatever value it already holds.
            Authorised = OutcomeColor == ResourcesHelper.GreenColor;
            InitialDescription = GetTextFromHtml(InitialDescription);

            if (parameter.Answers != null && parameter.Answers.Any())
            {
                // Each answer keeps only its last pipe segment, stripped of tags, and answers are
                // separated by a blank line. For example, 'Q1|Yes' and 'Q2|<b>No</b>' give 'Yes',
                // a blank line, then ' No '. With no answers, the property is left untouched.
                BasedInformationDescription = String.Join(Environment.NewLine + Environment.NewLine, parameter.Answers.Select(x => GetTextFromHtml(x.Split('|').LastOrDefault())));
            }
        }

        private Color GetColor(string textColor)
        {
            // Maps exact colour names to resource colours, with 'Default' giving black. Any
            // unrecognised name, including one in different casing, falls back to green, which
            // makes the claim count as authorised.
            switch (textColor)
            {
                case "Default":
                    return ResourcesHelper.BlackColor;
                case "Red":
                    return ResourcesHelper.RedColor;
                case "Yellow":
                    return ResourcesHelper.YellowColor;
                case "Orange":
                    return ResourcesHelper.OrangeColor;
                case "Green":
                    return ResourcesHelper.GreenColor;
            }

            return ResourcesHelper.GreenColor;
        }

        public ICommand FinishedCommand
        {
            get
            {
                if (_finishedCommand == null)
                {
                    _finishedCommand = new Command(async () => await FinishedClick());
                }
                return _finishedCommand;
            }
        }

        private async Task FinishedClick()
        {
            // Choosing ClaimsPageModel as the selected type lands the user on the claims tab of
            // the main menu.
            var tabbedMenuParameter = new TabbedMenuParameter { SelectedType = typeof(ClaimsPageModel) };
            await _MvxNavigationService.Navigate<TabbedMenuPageModel, TabbedMenuParameter>(tabbedMenuParameter);

        }

        /// <summary>
        /// Removes everything between '&lt;' and '&gt;' one character at a time and puts a space
        /// where each tag closed, without decoding entities. For example, '&lt;b&gt;Hi&lt;/b&gt;
        /// there' becomes ' Hi  there'. Blank input returns null.
        /// </summary>
        private string GetTextFromHtml(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
            {
                return null;
            }

            char start = '<';
            char end = '>';
            string textOnly = string.Empty;
            bool getText = true;

            foreach (char c in html)
            {
                //This is if the character is an start angle bracket.
                if (c == start)
                {
                    getText = false;
                }

                //This adds all the text to the string.
                if (getText == true)
                {
                    textOnly += c.ToString();
                }

                //This is if the character is an end angle bracket.
                if (c == end)
                {
                    textOnly += " ";
                    getText = true;
                }
            }

            return textOnly;
        }
    }
}
