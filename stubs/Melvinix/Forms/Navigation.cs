// Stand-in for the Melvinix ERP host: the helpers through which other modules open its screens.
using MelvinixFAC;

namespace MelvinixCore
{
    public static class AppNavigation
    {
        public static void ShowJobCard(string number)
        {
            new frmViewRecord("Job card", "job card " + number).Show();
        }

        public static frmLegallyArmed CreateLegallyArmed()
        {
            return new frmLegallyArmed();
        }

        public static frmBackorder CreateBackorder()
        {
            return new frmBackorder();
        }

        public static frmIBT CreateIBT()
        {
            return new frmIBT();
        }
    }

    public static class clsFormView
    {
        public static void ViewInvoice(string number)
        {
            new frmViewRecord("Invoice", "invoice " + number).Show();
        }

        public static void ViewInventory(string number)
        {
            new frmViewRecord("Inventory", "item " + number).Show();
        }
    }

    public static class Parameters
    {
        /// <summary>The caption the host uses for quotations.</summary>
        public static string GetQuotationString()
        {
            return "Quotation";
        }
    }
}
