/*
 * Builds the label for a PIN delivery option from its id and text: 1 prefixes "By automated
 * voice", 2 "By SMS", 3 "By Email", and any other id shows Text alone; e.g. id 3 with Text "x"
 * gives "By Email x".
 */
namespace Zalnetra.Mobile.Models
{
    public class PinOptions
    {
        public int OptionId { get; set; }
        public string Text { get; set; }
        public string DisplayText
        {
            get
            {
                switch (OptionId)
                {
                    case 1:
                        return $"By automated voice {Text}";
                    case 2:
                        return $"By SMS {Text}";
                    case 3:
                        return $"By Email {Text}";
                    default:
                        return Text;
                }
            }
        }
    }
}
