/*
 * Supplies the module's caller identity, permission flags, titled message boxes and SVG icon
 * lookup as stateless static members. Reads from melvinix.PubClass are wrapped in try/catch, so a
 * failure yields the Windows account name or false instead of an exception. Every dialog shares
 * Title. A failed icon lookup returns null, so SetIcon leaves the bar item without an image.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace PriteMex
{
    /// <summary>Shared look-and-feel for the Task Management module — icons, dialogs, and the
    /// caller's identity.</summary>
    internal static class TaskUi
    {
        public const string Title = "Melvinix Tasks";

        /// <summary>Current user, preferring <c>PubClass.PUserName</c> and falling back to the
        /// Windows account.</summary>
        public static string CurrentUser
        {
            get
            {
                string u = null;
                try { u = melvinix.PubClass.PUserName; } catch { }
                // A null, empty or whitespace-only name falls back to Environment.UserName,
                // including one left null because the read above threw. Either result passes
                // through TaskNames.Normalize.
                return PriteMex.Data.TaskNames.Normalize(string.IsNullOrWhiteSpace(u) ? Environment.UserName : u);
            }
        }

        public static bool IsTaskSupervisor
        {
            get { try { return melvinix.PubClass.TaskSupervisor; } catch { return false; } }
        }

        public static bool CanSeeTeamWorkload
        {
            // Either PubClass flag grants access; an exception on either read yields false.
            get { try { return melvinix.PubClass.TaskSupervisor || melvinix.PubClass.IsMaster; } catch { return false; } }
        }

        public static void Info(IWin32Window owner, string message)
        {
            XtraMessageBox.Show(owner, message, Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Warn(IWin32Window owner, string message)
        {
            XtraMessageBox.Show(owner, message, Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void Error(IWin32Window owner, string doing, Exception ex)
        {
            // The text is built as "Couldn't " + doing + ": " + ex.Message, so doing should be a
            // phrase like "save the task", giving "Couldn't save the task: ...".
            XtraMessageBox.Show(owner, "Couldn't " + doing + ": " + ex.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static bool Confirm(IWin32Window owner, string message)
        {
            // Only a Yes answer returns true; No or closing the dialog returns false.
            return XtraMessageBox.Show(owner, message, Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>DevExpress SVG icon from the image resource cache
        /// (<c>svgimages/&lt;name&gt;.svg</c>); null if missing so callers can just leave the
        /// link icon-less rather than crashing.</summary>
        public static SvgImage Icon(string name)
        {
            // For "icon%20builder/actions_flag" the key becomes
            // "svgimages/icon%20builder/actions_flag.svg".
            try { return DevExpress.Images.ImageResourceCache.Default.GetSvgImage("svgimages/" + name + ".svg"); }
            catch { return null; }
        }

        /// <summary>Convenience: set a BarItem's icon to the given SVG (or leave it bare if missing).</summary>
        public static void SetIcon(DevExpress.XtraBars.BarItem item, string name)
        {
            // When Icon returns null, this assigns null over any icon already set on the item.
            item.ImageOptions.SvgImage = Icon(name);
        }

        // SVG icon names for the task states.
        public static readonly string[] StateIcons = new[]
        {
            "icon%20builder/actions_envelopeclose",
            "icon%20builder/actions_flag",
            "icon%20builder/actions_clock",
            "icon%20builder/actions_info",
            "icon%20builder/security_lock",
            "icon%20builder/actions_checkcircled"
        };
    }
}
