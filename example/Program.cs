namespace Example
{
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using Rendario.Applications.Perseus.Base.Interfaces;
  using Rendario.Applications.Perseus.Base.Types;
  using Rendario.Applications.Perseus.Plugin.Offline.Manager;

  /// <summary>
  /// Does the host application's part: loads the offline manager, moves its stage to each X Y pair
  /// given on the command line, then asks it for an image.
  /// </summary>
  public static class Program
  {
    public static void Main(string[] args)
    {
      Trace.Listeners.Add(new ConsoleTraceListener());
      Console.WriteLine("Online: {0}", OfflineMicroscopeManager.Online);

      IMicroscopeManager manager = new OfflineMicroscopeManager(Guid.NewGuid());
      Console.WriteLine("{0} {1}, connected: {2}, {3}", manager.MicroscopeModel, manager.MicroscopeVersion, manager.IsConnected, manager.ConnectionState);
      manager.CurrentStagePositionChanged += (sender, e) => Console.WriteLine("Stage at ({0}, {1})", e.Position.X, e.Position.Y);

      for (var i = 0; i + 1 < args.Length; i += 2)
      {
        manager.MoveTo(null, new Position(double.Parse(args[i], CultureInfo.InvariantCulture), double.Parse(args[i + 1], CultureInfo.InvariantCulture)));
      }

      try
      {
        manager.GrabImage(null, null);
      }
      catch (NotSupportedOperation e)
      {
        Console.WriteLine("Refused: {0}", e.Message);
      }
    }
  }
}
