/*
 * Contract for a task's attachments: list them, load one's bytes by id, and add or remove them for
 * a user.
 */
using System.Collections.Generic;

namespace PriteMex.Data {
    public interface IAttachmentHost {
        List<TaskAttachment> GetAttachments();
        byte[] GetAttachmentData(int attachmentId);
        void AddAttachment(string user, string fileName, byte[] data);
        void RemoveAttachment(TaskAttachment attachment, string user);
    }
}
