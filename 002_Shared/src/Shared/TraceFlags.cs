/*
 * Trace categories as bit flags, so a filter can combine several with OR and test each with AND.
 * The low byte holds function kinds, masked by AllFunctions; bits from 0x100 upward name
 * components, masked by AllComponents. All is the two masks together: 0xFF | 0x0FFFFF00 =
 * 0x0FFFFFFF.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace Shared
{
    /// <summary>
    /// トレース種別を列挙します。
    /// </summary>
    [Flags]
    public enum TraceFlags
    {
        /// <summary>フィルタ指定なし。</summary>
        Common = 0x00000001,
        /// <summary>Measureのトレース。</summary>
        Measure = 0x00000002,
        /// <summary>Arrangeのトレース。</summary>
        Arrange = 0x00000004,
        /// <summary>PropertyChangedのトレース。</summary>
        Property = 0x00000008,
        /// <summary>Panelのトレース。</summary>
        Panel = 0x00000010,

        /// <summary>すべてのファンクション。</summary>
        AllFunctions = 0x000000FF,


        /// <summary>Controlのトレース。</summary>
        Control = 0x000001000,
        /// <summary>ControlItemのトレース。</summary>
        ControlItem = 0x000002000,
        /// <summary>ControlPanelのトレース。</summary>
        ControlPanel = 0x000004000,
        /// <summary>Calendarのトレース。</summary>
        Calendar = 0x000000100,
        /// <summary>AppointmentItemのトレース。</summary>
        AppointmentItem = 0x000000200,

        /// <summary>Dayのトレース。</summary>
        Day = 0x000000400,
        /// <summary>Headerのトレース。</summary>
        Header = 0x000000800,
        /// <summary>Ledgerのトレース。</summary>
        Ledger = 0x000001000,
        /// <summary>LedgerItemのトレース。</summary>
        LedgerItem = 0x000002000,
        /// <summary>Scheduleのトレース。</summary>
        Schedule = 0x000004000,
        /// <summary>ScheduleHeaderのトレース。</summary>
        ScheduleHeader = 0x000008000,
        /// <summary>ScheduleHeaderItemのトレース。</summary>
        ScheduleHeaderItem = 0x000010000,
        /// <summary>TimeslotItemのトレース。</summary>
        TimeslotItem = 0x000020000,
        /// <summary>AppointmentPanelのトレース。</summary>
        AppointmentPanel = 0x000040000,
        /// <summary>Appointmentのトレース。</summary>
        Appointment = 0x000080000,
        /// <summary>PanelPazzlingのトレース。</summary>
        PanelPazzling = 0x000100000,

        /// <summary>
        /// Others, Visitor and Reservation take the next bits after PanelPazzling, 0x200000 to
        /// 0x800000, and all three lie inside AllComponents.
        /// </summary>
        Others = 0x000200000,

        Visitor = 0x000400000,
        Reservation = 0x000800000,

        /// <summary>
        /// Layout has the same bit as Calendar, 0x100, so a filter set for either one also passes
        /// trace of the other.
        /// </summary>
        Layout = 0x00000100,
        LayoutItem = 0x00000200,
        /// <summary>
        /// Equipment, LayoutItem and AppointmentItem all share 0x200, so once combined into a flag
        /// value they cannot be told apart.
        /// </summary>
        Equipment = 0x00000200,

        /// <summary>全てのコンポーネント。</summary>
        AllComponents = 0x0FFFFF00,

        /// <summary>すべてのトレース種別。</summary>
        All = 0x0FFFFFFF,
    }
}
