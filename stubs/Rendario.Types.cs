// Stand-in for the host's Rendario.Types library: only the members the offline manager uses.
namespace Rendario.Types
{
  using System;

  public struct Length
  {
    public static readonly Length Empty;
  }

  public struct PointD
  {
  }

  public class EventArgs<T> : EventArgs
  {
  }
}
