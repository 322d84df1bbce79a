// Stand-in for the host's Rendario.Applications.Perseus.Base.Types library: only the members the offline manager uses.
namespace Rendario.Applications.Perseus.Base.Types
{
  using System;
  using Rendario.Applications.Perseus.Base.Interfaces;
  using Rendario.Types;

  /// <summary>
  /// Stage position; value equality, so equal positions compare equal.
  /// </summary>
  public record Position(double X, double Y);

  public enum MicroscopeConnectionState
  {
    Disconnected
  }

  public class MicroscopeMessage
  {
  }

  public class FovRectangle : IFovRectangle
  {
    public static readonly FovRectangle Empty = new FovRectangle();
  }

  public class StagePositionChangedEventArgs : EventArgs
  {
    public StagePositionChangedEventArgs(Position position)
    {
      Position = position;
    }

    public Position Position { get; }
  }

  public class HfwChangedEventArgs : EventArgs
  {
    public HfwChangedEventArgs(Length hfw)
    {
      Hfw = hfw;
    }

    public Length Hfw { get; }
  }
}
