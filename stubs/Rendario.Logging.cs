// Stand-in for the host's Rendario.Logging library: Log writes one line to System.Diagnostics.Trace.
namespace Rendario.Logging
{
  using System.Diagnostics;

  public enum LogSeverity
  {
    Warning
  }

  public static class Log
  {
    public static void Write(string message, LogSeverity severity, string category, string application)
    {
      Trace.WriteLine(string.Format("{0} [{1}/{2}] {3}", severity, category, application, message));
    }
  }
}
