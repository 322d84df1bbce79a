// Stand-in for the host's Rendario.Applications.Perseus.Plugin.Interfaces library: only the members the offline manager implements.
namespace Rendario.Applications.Perseus.Plugin.Interfaces
{
  using System;
  using Rendario.Types;

  public interface IPluginDescriptor
  {
    Guid PluginGuid { get; }
  }

  public interface IPluginInteroperability
  {
    event EventHandler<EventArgs<bool>> CanRotateStageChanged;

    event EventHandler IsStageMovingChanged;

    bool IsStageRotationSupported { get; }

    bool CanRotateStage { get; }

    bool IsStageMoving { get; }
  }
}
