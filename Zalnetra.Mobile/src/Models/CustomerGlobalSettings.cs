/*
 * Holds the current customer's policy and product details; the nav-bar base page model reads the
 * product name and customer full name from it.
 */
namespace Zalnetra.Mobile.Models
{
    public class CustomerGlobalSettings
    {
        public int PolicyId { get; set; }
        public string ProductName { get; set; }
        public bool IsProtocolProduct { get; set; }
        public int NumberOfProducts { get; set; }
        public int NumberOfDependants { get; set; }
        public string CurrentCustomerFullname { get; set; }
    }
}
