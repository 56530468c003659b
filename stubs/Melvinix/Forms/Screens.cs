// Stand-in for the Melvinix ERP host: the document screens the task form opens. Each only shows
// which record it was asked to open or start.
using MelvinixCore.Classes;

namespace MelvinixCore
{
    public class frmViewProfile : ErpScreen
    {
        public bool IsCustomer { get; set; }
        public bool IsSupplier { get; set; }
        public string CustNumber { get; set; }
        public string SupplierNumber { get; set; }

        public frmViewProfile() : base("Profile") { }

        protected override string Describe()
        {
            return IsSupplier ? "supplier " + SupplierNumber : "customer " + CustNumber;
        }
    }

    public class frmGRVN : ErpScreen
    {
        public bool IsNewGRV { get; set; }
        public string GRVNum { get; set; }
        public eNums.GRVType GType { get; set; }

        public frmGRVN() : base("Goods received voucher") { }

        protected override string Describe()
        {
            return IsNewGRV ? "new GRV" : $"GRV {GRVNum} ({GType})";
        }
    }

    public class frmCreditNoteN : ErpScreen
    {
        public bool IsFromInvoice { get; set; }
        public bool IsNew { get; set; }
        public string CreditNoteNumber { get; set; }

        public frmCreditNoteN() : base("Credit note") { }

        protected override string Describe()
        {
            return IsNew ? "new credit note" : "credit note " + CreditNoteNumber;
        }
    }

    public class frmPurchaseOrders : ErpScreen
    {
        public string PONumber { get; set; }
        public string BONumber { get; set; }
        public string SupplierNumber { get; set; }
        public bool IsFromSupplier { get; set; }
        public bool IsFromExternal { get; set; }
        public bool IsNewPO { get; set; }
        public bool IsSaved { get; set; }

        public frmPurchaseOrders() : base("Purchase order") { }

        protected override string Describe()
        {
            return IsNewPO ? "new purchase order for supplier " + SupplierNumber : "purchase order " + PONumber;
        }
    }

    public class frmQuoteN : ErpScreen
    {
        public enum QuoteType
        {
            Customer
        }

        public bool IsNewQuote { get; set; }
        public bool IsFromCustomer { get; set; }
        public string QuoteNumber { get; set; }
        public QuoteType QT { get; set; }

        public frmQuoteN() : base(Parameters.GetQuotationString()) { }

        protected override string Describe()
        {
            return IsNewQuote ? "new quotation" : $"quotation {QuoteNumber} ({QT})";
        }
    }

    public class frmBackorder : ErpScreen
    {
        public string BONumber { get; set; }
        public string CustomerNumber { get; set; }
        public string Notes { get; set; }
        public bool IsNewBO { get; set; }
        public bool IsFromCust { get; set; }

        public frmBackorder() : base("Backorder") { }

        protected override string Describe()
        {
            return IsNewBO ? $"new backorder for customer {CustomerNumber}\nNotes: {Notes}" : "backorder " + BONumber;
        }
    }

    public class frmIBT : ErpScreen
    {
        public bool IsNew { get; set; }
        public string IWTNumber { get; set; }

        public frmIBT() : base("Inter-branch transfer") { }

        protected override string Describe()
        {
            return IsNew ? "new transfer" : "transfer " + IWTNumber;
        }
    }

    /// <summary>The two mail screens; both only show whom they write to and the subject.</summary>
    public class MailScreen : ErpScreen
    {
        public string MTypeNumber { get; set; }
        public bool IsNew { get; set; }
        public eNums.MailType MType { get; set; }
        public string iSubject { get; set; }

        public MailScreen() : base("E-mail") { }

        protected override string Describe()
        {
            return $"to {MType.ToString().ToLowerInvariant()} {MTypeNumber}, subject \"{iSubject}\"";
        }
    }

    public class frmSendMailOnly : MailScreen
    {
        public int iCommID { get; set; }
    }

    public class frmSendMailC : MailScreen
    {
    }
}

namespace MelvinixFAC
{
    using MelvinixCore;

    public class frmFirearmRegisterN : ErpScreen
    {
        public bool ViewRegisterOnly { get; set; }
        public int FARegID { get; set; }
        public bool IsFromInvoice { get; set; }
        public string InvoiceNumber { get; set; }

        public frmFirearmRegisterN() : base("Firearm register") { }

        protected override string Describe()
        {
            return "register entry " + FARegID + (ViewRegisterOnly ? " (view only)" : "");
        }
    }

    public class frmLegallyArmed : ErpScreen
    {
        public bool IsNew { get; set; }
        public bool bSaved { get; set; }
        public string _CaseNumber { get; set; }

        public frmLegallyArmed() : base("Legally armed") { }

        protected override string Describe()
        {
            return IsNew ? "new case" : "case " + _CaseNumber;
        }
    }
}
