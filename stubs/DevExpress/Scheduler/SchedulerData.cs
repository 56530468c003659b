// Stand-in for DevExpress XtraScheduler (not served by any registry): the appointment storage,
// its mappings onto a bound list, and the event arguments and enums that src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraScheduler
{
    /// <summary>
    /// Only four view types exist in this stub, while the library's SchedulerViewType also has
    /// Timeline and further views.
    /// </summary>
    public enum SchedulerViewType { Day, Week, WorkWeek, Month }
    /// <summary>
    /// This stub has no Custom member, which the library's enum has.
    /// </summary>
    public enum AppointmentConflictsMode { Allowed, Forbidden }
    /// <summary>
    /// This stub has no Custom member, which the library's enum has.
    /// </summary>
    public enum UsedAppointmentType { None, Recurring, NonRecurring, All }

    /// <summary>One appointment read from a bound list item through the storage's mappings.</summary>
    public class Appointment
    {
        internal Appointment(object source) { Source = source; }
        internal object Source { get; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public bool AllDay { get; set; }
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();

        /// <summary>The first and the last day the appointment covers (End is exclusive).</summary>
        internal DateTime FirstDay => Start.Date;
        internal DateTime LastDay => End > Start ? End.AddTicks(-1).Date : Start.Date;

        internal Appointment Copy()
        {
            var a = new Appointment(Source) { Start = Start, End = End, Subject = Subject, Description = Description, AllDay = AllDay };
            foreach (KeyValuePair<string, object> f in CustomFields.Values) a.CustomFields[f.Key] = f.Value;
            return a;
        }
    }

    /// <summary>Custom field values by name; a missing name gives null.</summary>
    public class CustomFieldCollection
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public object this[string name]
        {
            get { return Values.TryGetValue(name, out object v) ? v : null; }
            set { Values[name] = value; }
        }
    }

    public class AppointmentBaseCollection : List<Appointment>
    {
    }

    public class AppointmentCustomFieldMapping
    {
        public AppointmentCustomFieldMapping(string name, string member) { Name = name; Member = member; }
        public string Name { get; set; }
        public string Member { get; set; }
    }

    public class AppointmentCustomFieldMappingCollection : List<AppointmentCustomFieldMapping>
    {
    }

    /// <summary>Names of the bound item's properties that give each appointment field.</summary>
    public class AppointmentMappingInfo
    {
        public string Start { get; set; }
        public string End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string AllDay { get; set; }
    }

    /// <summary>Builds the appointments from DataSource each time it is set.</summary>
    public class AppointmentDataStorage
    {
        private object _dataSource;

        public AppointmentMappingInfo Mappings { get; } = new AppointmentMappingInfo();
        public AppointmentCustomFieldMappingCollection CustomFieldMappings { get; } = new AppointmentCustomFieldMappingCollection();
        internal List<Appointment> Items { get; } = new List<Appointment>();
        internal event EventHandler Changed;

        public object DataSource
        {
            get { return _dataSource; }
            // Items are rebuilt only when DataSource is assigned. Later edits to the bound list
            // stay unseen until it is set again, whereas the library's storage follows the change
            // notifications of a bound IBindingList.
            set { _dataSource = value; Reload(); }
        }

        private void Reload()
        {
            Items.Clear();
            if (_dataSource is IEnumerable rows)
            {
                foreach (object row in rows)
                {
                    var a = new Appointment(row)
                    {
                        Start = Read(row, Mappings.Start) is DateTime s ? s : DateTime.MinValue,
                        Subject = Convert.ToString(Read(row, Mappings.Subject)),
                        Description = Convert.ToString(Read(row, Mappings.Description)),
                        AllDay = Read(row, Mappings.AllDay) is bool d && d
                    };
                    a.End = Read(row, Mappings.End) is DateTime e ? e : a.Start;
                    foreach (AppointmentCustomFieldMapping m in CustomFieldMappings)
                    {
                        a.CustomFields[m.Name] = Read(row, m.Member);
                    }
                    Items.Add(a);
                }
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal static object Read(object row, string member)
        {
            PropertyDescriptor p = string.IsNullOrEmpty(member) ? null : TypeDescriptor.GetProperties(row).Find(member, true);
            object v = p?.GetValue(row);
            return v == DBNull.Value ? null : v;
        }

        /// <summary>Writes a moved appointment's times back to its bound item where the mapped properties allow it.</summary>
        internal void WriteBack(Appointment a)
        {
            Write(a.Source, Mappings.Start, a.Start);
            Write(a.Source, Mappings.End, a.End);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private static void Write(object row, string member, object value)
        {
            PropertyDescriptor p = string.IsNullOrEmpty(member) ? null : TypeDescriptor.GetProperties(row).Find(member, true);
            if (p != null && !p.IsReadOnly) p.SetValue(row, value);
        }
    }

    public class SchedulerDataStorage : Component, ISupportInitialize
    {
        public SchedulerDataStorage() { }
        public SchedulerDataStorage(IContainer container) { container?.Add(this); }
        public AppointmentDataStorage Appointments { get; } = new AppointmentDataStorage();
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, so nothing is deferred between them; the
        /// library's storage holds back its updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SchedulerOptionsCustomization
    {
        public AppointmentConflictsMode AllowAppointmentConflicts { get; set; }
        public UsedAppointmentType AllowAppointmentCopy { get; set; } = UsedAppointmentType.All;
        public UsedAppointmentType AllowAppointmentCreate { get; set; } = UsedAppointmentType.All;
        public UsedAppointmentType AllowAppointmentDelete { get; set; } = UsedAppointmentType.All;
        public bool AllowAppointmentMultiSelect { get; set; } = true;
        public UsedAppointmentType AllowAppointmentResize { get; set; } = UsedAppointmentType.All;
        public UsedAppointmentType AllowInplaceEditor { get; set; } = UsedAppointmentType.All;
    }

    /// <summary>How one appointment is painted; AppointmentViewInfoCustomizing may change Appearance.</summary>
    public class AppointmentViewInfo
    {
        internal AppointmentViewInfo(Appointment a) { Appointment = a; }
        public Appointment Appointment { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class AppointmentViewInfoCustomizingEventArgs : EventArgs
    {
        public AppointmentViewInfoCustomizingEventArgs(AppointmentViewInfo viewInfo) { ViewInfo = viewInfo; }
        public AppointmentViewInfo ViewInfo { get; }
    }

    public class AppointmentOperationEventArgs : EventArgs
    {
        public AppointmentOperationEventArgs(Appointment a) { Appointment = a; }
        public Appointment Appointment { get; }
        public bool Allow { get; set; } = true;
    }

    public class AppointmentDragEventArgs : EventArgs
    {
        public AppointmentDragEventArgs(Appointment source, Appointment edited) { SourceAppointment = source; EditedAppointment = edited; }
        public Appointment SourceAppointment { get; }
        public Appointment EditedAppointment { get; }
        public bool Allow { get; set; } = true;
    }

    public class AppointmentFormEventArgs : EventArgs
    {
        public AppointmentFormEventArgs(Appointment a) { Appointment = a; }
        public Appointment Appointment { get; }
        public bool Handled { get; set; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public bool Allow { get; set; } = true;
    }
}

namespace DevExpress.XtraScheduler.Printing
{
    /// <summary>Placeholder: src/ imports this namespace but uses nothing from it.</summary>
    public static class SchedulerPrintingPlaceholder
    {
    }
}
