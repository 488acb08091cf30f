/*
 * Keeps one process-wide set of TraceFlags, starting as All, and writes a trace line only when
 * every requested flag is in that set. Set and Remove add and clear flags. The TraceWriteLineIf
 * overloads are marked Conditional("DEBUG"), so calls from code built without DEBUG are removed,
 * argument evaluation included.
 */
using System.Diagnostics;
using System.Reflection;

namespace Shared
{
    //使用法：
    //TraceCondition.Set(TraceFlags.XXXXXXXXXX); 
    //とかするとトレース可能な項目が出来ます。
 

    public static class TraceCondition
    {
        private static TraceFlags conditions = TraceFlags.All;

        public static TraceFlags Conditions { get => conditions; set => conditions = value; }

        public static bool IsSet(TraceFlags flg)
        {
            // All bits of flg must be enabled. With flg = A|B and only A enabled, the result is
            // false.
            if ((conditions & flg) == flg) return true;
            else return false;
        }

        public static void Set(TraceFlags flg)
        {
            conditions |= flg;
        }
        public static void Remove(TraceFlags flg)
        {
            conditions &= ~flg;
        }

        [Conditional("DEBUG")]
        public static void TraceWriteLineIf(TraceFlags flags, string callerclass, string callermethod, string message)
        {
            Trace.WriteLineIf(IsSet(flags), callerclass + "." + callermethod + " " + message);
        }

        [Conditional("DEBUG")]
        public static void TraceWriteLineIf(TraceFlags flags, string message)
        {
            // Frame 1 is the direct caller, so the caller's class and method name prefix the
            // message.
            MethodBase mb = (new StackFrame(1).GetMethod());
            string methodName = mb.Name;
            string className = mb.DeclaringType.Name;
            Trace.WriteLineIf(IsSet(flags), className + "." + methodName + " " + message);
        }

        [Conditional("DEBUG")]
        public static void TraceWriteLineIf(TraceFlags flags)
        {
            MethodBase mb = (new StackFrame(1).GetMethod());
            string methodName = mb.Name;
            string className = mb.DeclaringType.Name;
            Trace.WriteLineIf(IsSet(flags), className + "." + methodName);
        }
    }

}
