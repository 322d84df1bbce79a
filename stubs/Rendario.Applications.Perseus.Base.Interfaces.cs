// Stand-in for the host's Rendario.Applications.Perseus.Base.Interfaces library: only the members the offline manager implements.
namespace Rendario.Applications.Perseus.Base.Interfaces
{
  using System;
  using System.Collections.ObjectModel;
  using Rendario.Applications.Perseus.Base.Types;
  using Rendario.Types;

  public interface IFovRectangle
  {
  }

  public interface ITileLayer
  {
  }

  public interface IAcquisitionParameters
  {
  }

  public interface IMicroscopeManager
  {
    event EventHandler IsConnectedChanged;

    event EventHandler ConnectionStateChanged;

    event EventHandler<StagePositionChangedEventArgs> CurrentStagePositionChanged;

    event EventHandler<HfwChangedEventArgs> HfwChanged;

    string MicroscopeModel { get; }

    Version MicroscopeVersion { get; }

    bool IsConnected { get; }

    MicroscopeConnectionState ConnectionState { get; }

    Position CurrentStagePosition { get; set; }

    Length Hfw { get; }

    IFovRectangle CurrentFov { get; }

    ObservableCollection<MicroscopeMessage> StatusList { get; }

    bool PreviewHereWithHfwSupported { get; }

    bool SubTileSupported { get; }

    bool SparseTileSetsSupported { get; }

    void MoveTo(object key, PointD position);

    void MoveTo(object key, Position position);

    void MoveToAsync(object key, PointD position);

    void MoveToAsync(object key, Position position);

    string GrabImage(object key, IAcquisitionParameters acquisitionParameters);

    string GrabImage(object key, Position stagePosition, IAcquisitionParameters acquisitionParameters);

    TimeSpan EstimateAcquisitionTime(ITileLayer tileLayer);

    void SetPositionCorrection(Length x, Length y);

    void GetPositionCorrection(out Length x, out Length y);

    void ApplyTileSetDefinition(object key, ITileLayer tileLayer);

    bool CanApplyTileSetDefinition(ITileLayer tileLayer);

    void ApplyMicroscopeSettings(ITileLayer tileLayer);

    void ApplyAcquisitionParameters(object key, IAcquisitionParameters parameterObject);
  }
}
