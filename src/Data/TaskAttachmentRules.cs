/*
 * The rules for attached files: a name that is safe on Windows, which files are refused, the MIME
 * type stored with each, sizes in words, who may remove one, the name of a pasted screenshot and
 * which files run a program when opened.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PriteMex.Data
{
    public static class TaskAttachmentRules
    {
        /// <summary>The largest file that may be attached; the whole file is held in memory.</summary>
        public const long MaxFileSize = 20 * 1024 * 1024;

        // The FileName column's width.
        private const int MaxNameLength = 255;

        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".pdf", "application/pdf" }, { ".txt", "text/plain" }, { ".csv", "text/csv" },
            { ".htm", "text/html" }, { ".html", "text/html" }, { ".xml", "application/xml" },
            { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" },
            { ".gif", "image/gif" }, { ".bmp", "image/bmp" }, { ".tif", "image/tiff" }, { ".tiff", "image/tiff" },
            { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".msg", "application/vnd.ms-outlook" }, { ".eml", "message/rfc822" }, { ".zip", "application/zip" },
        };

        // Opening these with the shell runs something rather than showing it.
        private static readonly HashSet<string> Runnable = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".exe", ".com", ".bat", ".cmd", ".msi", ".msp", ".scr", ".pif", ".cpl", ".ps1", ".vbs", ".vbe",
            ".js", ".jse", ".wsf", ".wsh", ".hta", ".lnk", ".reg", ".jar",
        };

        /// <summary>
        /// The name without any folder, with the characters Windows forbids replaced by "_", no
        /// trailing dots or spaces, at most 255 characters (the extension kept) and never empty.
        /// For example "C:\scans\a:b?.pdf" gives "a_b_.pdf".
        /// </summary>
        public static string SafeFileName(string fileName)
        {
            string name = fileName ?? "";
            name = name.Substring(name.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] < ' ' || "<>:\"|?*".IndexOf(chars[i]) >= 0) chars[i] = '_';
            name = new string(chars).Trim().TrimEnd('.', ' ');
            if (name.Length > MaxNameLength)
            {
                string ext = Extension(name);
                if (ext.Length > 16) ext = "";
                name = name.Substring(0, MaxNameLength - ext.Length).TrimEnd('.', ' ') + ext;
            }
            return name.Length == 0 ? "attachment" : name;
        }

        /// <summary>
        /// Null when the file may be attached, otherwise why not, naming the file. An empty file is
        /// refused, and so is a path that is gone, which reaches here with size 0.
        /// </summary>
        public static string Problem(string fileName, long size)
        {
            if (size <= 0)
                return "\"" + fileName + "\" is empty or no longer there.";
            if (size > MaxFileSize)
                return "\"" + fileName + "\" is " + SizeText(size) + "; files over " + SizeText(MaxFileSize) + " can't be attached.";
            return null;
        }

        public static string ContentType(string fileName)
        {
            string type;
            return ContentTypes.TryGetValue(Extension(fileName), out type) ? type : "application/octet-stream";
        }

        // e.g. 900 gives "900 bytes", 12,000 "12 KB" (rounded up) and 3,145,728 "3 MB".
        public static string SizeText(long bytes)
        {
            if (bytes < 1024) return bytes + (bytes == 1 ? " byte" : " bytes");
            if (bytes < 1024 * 1024) return Math.Ceiling(bytes / 1024.0) + " KB";
            return (bytes / (1024.0 * 1024.0)).ToString("0.#", CultureInfo.CurrentCulture) + " MB";
        }

        // Anyone who manages the task may remove any file; everyone else only their own.
        public static bool CanRemove(TaskAttachment attachment, string user, bool canManage)
        {
            return canManage || TaskNames.Same(attachment.AddedBy, user);
        }

        // A pasted picture is saved as PNG, named by the time it was pasted.
        public static string ScreenshotName(DateTime when)
        {
            return "Screenshot " + when.ToString("yyyy-MM-dd HHmmss", CultureInfo.InvariantCulture) + ".png";
        }

        // Judged on the name the file is written under, since Windows drops trailing dots and
        // spaces: "setup.exe." still runs.
        public static bool RunsWhenOpened(string fileName)
        {
            return Runnable.Contains(Extension(SafeFileName(fileName)));
        }

        private static string Extension(string fileName)
        {
            string name = fileName ?? "";
            int dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(dot);
        }
    }
}
