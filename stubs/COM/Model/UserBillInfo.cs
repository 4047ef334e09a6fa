// Stand-in for the framework's invoice details record (COM.Model.UserBillInfo), as the billing
// info dialog shows it.
namespace COM.Model
{
    public partial class UserBillInfo
    {
        public string Account { get; set; }
        public string TaxRegister { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string BankName { get; set; }
        public string BankAccount { get; set; }
        public string Contact { get; set; }
        public string ContactTelphone { get; set; }
        public string ContactMobile { get; set; }
    }
}
