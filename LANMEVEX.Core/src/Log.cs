/*
 * Adapts Caliburn.Micro logging to System.Diagnostics.Trace, writing each line with the time, the
 * level and the full type name, but only when that level is enabled on a shared TraceSwitch.
 */
using System;
using System.Diagnostics;
using Caliburn.Micro;
namespace LANMEVEX.Core
{
    public class Log : ILog
    {
        private readonly string _typeName;

        private readonly TraceSwitch _traceSwitch;

        public Log(Type type)
        {
            _typeName = type.FullName;
            // The container has to supply a TraceSwitch under this key before any Log is built.
            _traceSwitch = IoC.Get<TraceSwitch>("Logschalter");
        }

        public void Info(string format, params object[] args)
        {
            // Only info messages from Caliburn types are dropped; their warnings and errors are
            // still written.
            if (_typeName.StartsWith("Caliburn"))
            {
                return;
            }
            Trace.WriteLineIf(_traceSwitch.TraceInfo, $"{DateTime.Now} Info [{_typeName}] : {string.Format(format, args)}");
        }

        public void Warn(string format, params object[] args)
        {
            Trace.WriteLineIf(_traceSwitch.TraceWarning, $"{DateTime.Now} Warn [{_typeName}] : {string.Format(format, args)}");
        }

        public void Error(Exception exception)
        {
            Trace.WriteLineIf(_traceSwitch.TraceError, $"{DateTime.Now} Error [{_typeName}] : {exception}");
        }
    }
}
