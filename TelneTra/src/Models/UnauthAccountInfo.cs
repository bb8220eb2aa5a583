/*
 * Holds an account and house number with two flags that start false.
 */
namespace TelneTra.Models
{
    public class UnauthAccountInfo
    {
        public string ContractAccount { get; set; }
        public string HouseNumber { get; set; }
        public bool BillIdVerified { get; set; }
        public bool NoPaymentMethod { get; set; }
    }
}
