// Stand-in for the Melvinix ERP's MelvinixDataLib.CustomerCommDL: customer notes and the customer on a document, read
// from the ERP stand-in tables (stubs/db/erp.sql) in MariaDB SQL over MySqlConnector.
using System;
using MySqlConnector;

namespace MelvinixDataLib
{
    public static class CustomerCommDL
    {
        /// <summary>
        /// Appends the text to the customer's notes; an unknown customer changes nothing.
        /// </summary>
        public static void UpdateCustNotes(string custNumber, string text)
        {
            Run("UPDATE Customers SET Notes = CONCAT(IFNULL(Notes, ''), @text) WHERE CustNumber = @key", custNumber, text);
        }

        public static string GetCustNumFromCreditNote(string number) { return CustomerOn("CreditNotes", "CreditNoteNumber", number); }
        public static string GetCustNumFromInvoice(string number) { return CustomerOn("Invoices", "InvoiceNumber", number); }
        public static string GetCustNumFromJobCard(string number) { return CustomerOn("JobCards", "JobCardNumber", number); }
        public static string GetCustNumFromQuotation(string number) { return CustomerOn("Quotations", "QuoteNumber", number); }
        public static string GetCustNumFromGarrafenArmed(string number) { return CustomerOn("GarrafenArmedCases", "CaseNumber", number); }

        // The customer number on the document, or null when there is no such document.
        private static string CustomerOn(string table, string numberColumn, string number)
        {
            object value = Run("SELECT CustNumber FROM " + table + " WHERE " + numberColumn + " = @key", (number ?? "").Trim(), null);
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }

        // Runs one statement with @key (and @text, when given) and returns the first value it selects, if any.
        private static object Run(string sql, string key, string text)
        {
            using (MySqlConnection cn = new MySqlConnection(DbConfig.MainConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@key", key);
                cmd.Parameters.AddWithValue("@text", text);
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
