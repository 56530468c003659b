/*
 * Appends a task's note to the notes of the customer the task is about. Add first checks that
 * there is a note and that LogsToCustomer accepts the task's type. CustomerNumberFor then turns
 * the type and TransNumber into a customer number: the reference itself for a customer task, or a
 * CustomerCommDL lookup for each document type. Finally one stamped line goes to
 * CustomerCommDL.UpdateCustNotes.
 */
using System;
using MelvinixDataLib;

namespace PriteMex.Data
{
    // Carries the words about the work onto the page of the customer the work is about, so the person looking up a customer finds every job there is to know about on the one page, not only where the task happens to sit.
    public static class CustomerNotesLog
    {
        // The words, with the day and time, who wrote them and the reference of the task at the front, so the customer page is a history of work and the task can be found again from the note.
        public static void Add(TaskRecord task, string user, string note)
        {
            if (task == null || string.IsNullOrWhiteSpace(note) || !TaskRules.LogsToCustomer(task.Type))
                return;

            // Which customer the work is about, by the kind of work - a task about a quote is about the customer on file on that quote, and so is one about a credit note, an invoice, a job card, or work that came in under Garrafen Armed.
            string customer = CustomerNumberFor(task);
            // A lookup that finds nothing, or gives "0", ends the call without writing anything,
            // so no note is filed against a missing customer.
            if (string.IsNullOrWhiteSpace(customer) || customer == "0")
                return;

            string reference = (task.TransNumber ?? "").Trim();
            // The leading newline puts each entry on its own line of the customer's notes. The
            // time is DateTime.Now in the machine's culture format, the user is upper-cased and
            // the note trimmed, e.g. "\n<now>: FROM TASK: (Q100) CLERK : Sent revised price".
            string stamped = "\n" + DateTime.Now + ": FROM TASK: (" + reference + ") " + TaskNames.Normalize(user) + " : " + note.Trim();
            CustomerCommDL.UpdateCustNotes(customer, stamped);
        }

        private static string CustomerNumberFor(TaskRecord task)
        {
	        string reference = (task.TransNumber ?? "").Trim();
	        // The type is trimmed and upper-cased before matching, so "jobcard " still finds its
	        // lookup. These cases mirror LogsToCustomer; a type accepted there but not listed here
	        // returns null, and Add then writes nothing.
	        switch ((task.Type ?? "").Trim().ToUpperInvariant())
            {
                case "CUSTOMER":
                    return reference;
                case "CREDIT NOTE":
                    return CustomerCommDL.GetCustNumFromCreditNote(reference);
                case "INVOICE":
                    return CustomerCommDL.GetCustNumFromInvoice(reference);
                case "JOBCARD":
                    return CustomerCommDL.GetCustNumFromJobCard(reference);
                case "QUOTATION":
                    return CustomerCommDL.GetCustNumFromQuotation(reference);
                case "GARRAFEN ARMED":
                    return CustomerCommDL.GetCustNumFromGarrafenArmed(reference);
                default:
                    return null;
            }
        }
    }
}
