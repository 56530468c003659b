/*
 * Holds one row of the task table, a mail addressed to one RecName, with the reply, closed and
 * complete flags that TaskRules reads to decide whose turn it is and which folder the mail goes
 * in. FromReader fills it column by column from any data reader. The derived properties group
 * mails into conversations, tell old unlinked rows apart, spot notes to self and join type and
 * number into one reference.
 */
using System;
using System.Data;

namespace PriteMex.Data
{
    // A task, as it is kept: which party it is for, who sent it, the thread it is part of, and the history.
    public class TaskRecord
    {
        public int IdKey { get; set; }                      // this mail's own key
        public int LinkIDKey { get; set; }                  // links mails in one thread - every mail in the thread shares it; zero on an old mail that stands alone
        /// <summary>
        /// Sender and recipient names are compared through TaskNames, so case and surrounding
        /// spaces do not matter.
        /// </summary>
        public string SenderName { get; set; }
        public string RecName { get; set; }
        public DateTime Created { get; set; }
        public string Priority { get; set; }                // the old colour-coded lists
        public DateTime? TargetDate { get; set; }           // the date the thing has to be done by
        public string Notes { get; set; }                   // the thread log so far
        public string CompletedNotes { get; set; }
        public DateTime? CompletedDate { get; set; }
        public string Type { get; set; }                    // what the task is about - "QUOTATION", "INVOICE", ...
        public string TransNumber { get; set; }             // the number of that thing
        public string Name { get; set; }                    // the name of that thing's customer / account
        public string CustSupNum { get; set; }              // the customer or supplier number, when the task is about one
        public bool CompleteFlag { get; set; }              // ends it for everyone
        public bool Closed { get; set; }                    // legacy closed flag; older rows only
        /// <summary>
        /// TaskRules.StateFor counts New only for the recipient, and on a note to self only when
        /// Notice is also set.
        /// </summary>
        public bool New { get; set; }                       // is still unread on this mail
        public string Subject { get; set; }
        /// <summary>
        /// The semicolon list that RecipientsText writes and ParseRecipients reads back, with the
        /// sender first.
        /// </summary>
        public string Recipients { get; set; }
        public bool Notice { get; set; }                    // this copy is a notice - it has been sent on to someone new
        public bool IsGroup { get; set; }                   // RecName is a group of people rather than one person
        public string Group { get; set; }
        public string PersonalNotes { get; set; }           // the private, running notes - for one task, or the same notes kept back from the whole thread
        /// <summary>
        /// RepliedByRec and RepliedBySender together decide the turn in TaskRules.RecipientsTurn:
        /// it is the recipient's turn unless the recipient has replied and the sender has not.
        /// </summary>
        public bool RepliedByRec { get; set; }
        public bool RepliedBySender { get; set; }
        public DateTime? ReplyDate { get; set; }
        public bool ClosedByRec { get; set; }               // per-person legacy closed flags, honoured when reading old rows
        public bool ClosedBySender { get; set; }
        public int Status { get; set; }                     // the old legacy status number
        public bool ResponseRequired { get; set; }          // needs a reply at all, as opposed to being kept as information only

        // Which thread a mail belongs to: the key every mail of the thread carries in its LinkIDKey - and an old mail that has no link of its own stands alone under its own key.
        public int ConversationId { get { return LinkIDKey == 0 ? IdKey : LinkIDKey; } }
        // A mail sent before the conversation was carried as a shared key - an old mail, which is told apart from one in a thread by having no link key.
        public bool IsLegacy { get { return LinkIDKey == 0; } }

        // A task addressed by the person to themselves - told apart by the sender and the person being written to being the same person.
        public bool IsSelfTask { get { return TaskNames.Same(SenderName, RecName); } }

        // The type and the number together, the way the reference is carried.
        public string DocumentText
        {
            // Each part is trimmed and the joined text trimmed again. Type "INVOICE " with
            // TransNumber " 1001" gives "INVOICE 1001", a missing number gives just "INVOICE", and
            // both missing give an empty string.
            get { return ((Type ?? "").Trim() + " " + (TransNumber ?? "").Trim()).Trim(); }
        }

        // Reads a row into a record, taking on whichever columns the table can give - an older task table lacks some of them, which leaves those properties at their defaults.
        internal static TaskRecord FromReader(IDataRecord r)
        {
            TaskRecord record = new TaskRecord();
            for (int i = 0; i < r.FieldCount; i++)
            {
                // A NULL column is skipped, so its property keeps its default: null text, zero,
                // false, or a null date.
                if (r.IsDBNull(i))
                    continue;

                object value = r.GetValue(i);
                // Column names must match these cases exactly, and any other column is ignored. A
                // value that Convert cannot turn into the property's type throws out of the
                // method.
                switch (r.GetName(i))
                {
                    case "IdKey": record.IdKey = Convert.ToInt32(value); break;
                    case "LinkIDKey": record.LinkIDKey = Convert.ToInt32(value); break;
                    // Short text fields are trimmed, while Notes, CompletedNotes, Recipients and
                    // PersonalNotes are kept as read, so their line breaks and spacing survive.
                    case "SenderName": record.SenderName = Convert.ToString(value).Trim(); break;
                    case "RecName": record.RecName = Convert.ToString(value).Trim(); break;
                    // The table's "DateTime" column is the creation time.
                    case "DateTime": record.Created = Convert.ToDateTime(value); break;
                    case "Priority": record.Priority = Convert.ToString(value).Trim(); break;
                    case "TargetDate": record.TargetDate = Convert.ToDateTime(value); break;
                    case "Notes": record.Notes = Convert.ToString(value); break;
                    case "CompletedNotes": record.CompletedNotes = Convert.ToString(value); break;
                    case "CompletedDate": record.CompletedDate = Convert.ToDateTime(value); break;
                    case "Type": record.Type = Convert.ToString(value).Trim(); break;
                    case "TransNumber": record.TransNumber = Convert.ToString(value).Trim(); break;
                    case "Name": record.Name = Convert.ToString(value).Trim(); break;
                    case "CustSupNum": record.CustSupNum = Convert.ToString(value).Trim(); break;
                    case "CompleteFlag": record.CompleteFlag = Convert.ToBoolean(value); break;
                    case "Closed": record.Closed = Convert.ToBoolean(value); break;
                    case "New": record.New = Convert.ToBoolean(value); break;
                    case "Subject": record.Subject = Convert.ToString(value).Trim(); break;
                    case "Recipients": record.Recipients = Convert.ToString(value); break;
                    case "Notice": record.Notice = Convert.ToBoolean(value); break;
                    case "IsGroup": record.IsGroup = Convert.ToBoolean(value); break;
                    case "Group": record.Group = Convert.ToString(value).Trim(); break;
                    case "PersonalNotes": record.PersonalNotes = Convert.ToString(value); break;
                    case "RepliedByRec": record.RepliedByRec = Convert.ToBoolean(value); break;
                    case "RepliedBySender": record.RepliedBySender = Convert.ToBoolean(value); break;
                    case "ReplyDate": record.ReplyDate = Convert.ToDateTime(value); break;
                    case "ClosedByRec": record.ClosedByRec = Convert.ToBoolean(value); break;
                    case "ClosedBySender": record.ClosedBySender = Convert.ToBoolean(value); break;
                    case "Status": record.Status = Convert.ToInt32(value); break;
                    case "ResponseRequired": record.ResponseRequired = Convert.ToBoolean(value); break;
                }
            }
            return record;
        }
    }
}
