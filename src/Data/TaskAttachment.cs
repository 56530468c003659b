/*
 * A task's files: TaskAttachment is one saved file as listed (the bytes stay in the store until
 * asked for), PendingAttachment one waiting in memory for a task not saved yet, and
 * TaskAttachmentHost lets the attachment strip reach one task's files through IAttachmentHost.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PriteMex.Data
{
    public class TaskAttachment
    {
        public int Id { get; set; }
        public int LinkIdKey { get; set; }                  // the conversation the file belongs to
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public int FileSize { get; set; }
        public string AddedBy { get; set; }
        public DateTime AddedDate { get; set; }

        public string SizeText { get { return TaskAttachmentRules.SizeText(FileSize); } }

        // Reads the columns GetAttachments selects; a NULL leaves the default.
        internal static TaskAttachment FromReader(IDataRecord r)
        {
            TaskAttachment a = new TaskAttachment();
            for (int i = 0; i < r.FieldCount; i++)
            {
                if (r.IsDBNull(i))
                    continue;

                object value = r.GetValue(i);
                switch (r.GetName(i))
                {
                    case "Id": a.Id = Convert.ToInt32(value); break;
                    case "LinkIdKey": a.LinkIdKey = Convert.ToInt32(value); break;
                    case "FileName": a.FileName = Convert.ToString(value).Trim(); break;
                    case "ContentType": a.ContentType = Convert.ToString(value).Trim(); break;
                    case "FileSize": a.FileSize = Convert.ToInt32(value); break;
                    case "AddedBy": a.AddedBy = Convert.ToString(value).Trim(); break;
                    case "AddedDate": a.AddedDate = Convert.ToDateTime(value); break;
                }
            }
            return a;
        }
    }

    // A file added to a task that has no id yet; FileName has already been through SafeFileName.
    public class PendingAttachment
    {
        public string FileName { get; set; }
        public byte[] Data { get; set; }

        public string SizeText { get { return TaskAttachmentRules.SizeText(Data.Length); } }
    }

    // One task row's files, each call handed to the store for that row.
    public class TaskAttachmentHost : IAttachmentHost
    {
        private readonly TaskStore _store;
        private readonly TaskRecord _row;

        public TaskAttachmentHost(TaskStore store, TaskRecord row)
        {
            _store = store;
            _row = row;
        }

        public List<TaskAttachment> GetAttachments() { return _store.GetAttachments(_row); }

        public byte[] GetAttachmentData(int attachmentId) { return _store.GetAttachmentData(attachmentId); }

        public void AddAttachment(string user, string fileName, byte[] data) { _store.AddAttachment(_row, user, fileName, data); }

        public void RemoveAttachment(TaskAttachment attachment, string user) { _store.RemoveAttachment(_row, attachment, user); }
    }
}
