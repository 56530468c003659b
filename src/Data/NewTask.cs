/*
 * Holds the fields gathered for a task before it is saved: one sender and a list of recipients,
 * with ResponseRequired starting true, so a new task expects a reply unless it is cleared.
 */
using System;
using System.Collections.Generic;

namespace PriteMex.Data
{
    public class NewTask
    {
        public string Sender;
        public string Priority;
        public DateTime TargetDate;
        public string Subject;
        public string Notes;
        public string Type;
        public string TransNumber;
        public string Name;
        public string CustSupNum;
        public string GroupName;
        public List<string> Recipients = new List<string>();
        public bool ResponseRequired = true;
    }
}
