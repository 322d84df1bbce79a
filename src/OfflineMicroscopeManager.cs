/*
 * Implements the microscope manager contract for a microscope that is not attached. It always
 * reports a disconnected state, a fixed model and version, empty field-of-view values, and false
 * for each capability flag. Acquisition, tiling and point-based move requests log a warning and
 * then throw NotSupportedOperation. Moves given a full Position only store that position and raise
 * CurrentStagePositionChanged. The static Online flag is read once from the assembly's own
 * configuration file when the type is first used.
 */
namespace Rendario.Applications.Perseus.Plugin.Offline.Manager
{
  using System;
  using System.Collections.ObjectModel;
  using System.Configuration;
  using Rendario.Applications.Perseus.Base.Interfaces;
  using Rendario.Applications.Perseus.Base.Types;
  using Rendario.Applications.Perseus.Plugin.Interfaces;
  using Rendario.Logging;
  using Rendario.Types;

  public class OfflineMicroscopeManager : IMicroscopeManager, IPluginInteroperability, IPluginDescriptor
  {
    private readonly Guid pluginGuid;
    private Position currentStagePosition;
    /// <summary>
    /// Defaults to false and is set only by the static constructor.
    /// </summary>
    public static readonly bool Online;
    #region IMicroscopeManager Events

    public event EventHandler IsConnectedChanged;

    protected void OnIsConnectedChanged()
    {
      if (IsConnectedChanged != null)
      {
        IsConnectedChanged(this, EventArgs.Empty);
      }
    }

    public event EventHandler ConnectionStateChanged;

    protected void OnConnectionStateChanged()
    {
      if (ConnectionStateChanged != null)
      {
        ConnectionStateChanged(this, EventArgs.Empty);
      }
    }

    public event EventHandler<StagePositionChangedEventArgs> CurrentStagePositionChanged;

    #endregion

    static OfflineMicroscopeManager()
    {
      // Opens the configuration file that belongs to this plugin assembly, not the host
      // executable's, so the setting must be placed in the plugin's own config.
      var config = ConfigurationManager.OpenExeConfiguration(typeof(OfflineMicroscopeManager).Assembly.Location);
      var appSettings = (AppSettingsSection)config.GetSection("appSettings");

      var onlineSetting = appSettings.Settings["Online"];
      // A missing or empty "Online" entry leaves Online false. Text that is not "true" or "false"
      // (case-insensitive) makes bool.Parse throw, so the type fails to initialise.
      if (onlineSetting != null && !string.IsNullOrEmpty(onlineSetting.Value))
      {
        Online = bool.Parse(onlineSetting.Value);
      }
    }

    public OfflineMicroscopeManager(Guid pluginGuid)
    {
      this.pluginGuid = pluginGuid;
    }

    /// <summary>
    /// Guid identifying the plugin.
    /// </summary>
    public Guid PluginGuid
    {
      get { return pluginGuid; }
    }

    public string MicroscopeModel
    {
      get { return "Offline"; }
    }

    public Version MicroscopeVersion
    {
      get { return new Version("1.0.0.0"); }
    }

    public bool IsConnected
    {
      get { return false; }
    }

    public MicroscopeConnectionState ConnectionState
    {
      get { return MicroscopeConnectionState.Disconnected; }
    }

    /// <summary>
    /// Get or set the current stage position of the current microscope.
    /// </summary>
    public Position CurrentStagePosition
    {
      get { return currentStagePosition; }
      set
      {
        // The event is raised only when the value changes under Position's != operator, so setting
        // the same position twice notifies listeners once.
        if (currentStagePosition != value)
        {
          currentStagePosition = value;
          if (CurrentStagePositionChanged != null)
            CurrentStagePositionChanged(this, new StagePositionChangedEventArgs(currentStagePosition));
        }
      }
    }

    public Length Hfw
    {
      get { return Length.Empty; }
    }

    public IFovRectangle CurrentFov
    {
      get { return FovRectangle.Empty; }
    }

    public ObservableCollection<MicroscopeMessage> StatusList
    {
      // A new empty collection is built on each read, so items a caller adds are not kept for the
      // next reader.
      get { return new ObservableCollection<MicroscopeMessage>(); }
    }

    public bool PreviewHereWithHfwSupported
    {
      get { return false; }
    }

    public bool SubTileSupported
    {
      get { return false; }
    }

    public bool SparseTileSetsSupported
    {
      get { return false; }
    }

    #region IMicroscopeManager Events

    public event EventHandler<HfwChangedEventArgs> HfwChanged;

    protected void OnHfwChanged()
    {
      // Always reports Length.Empty, matching the Hfw property.
      if (HfwChanged != null)
        HfwChanged(this, new HfwChangedEventArgs(Length.Empty));
    }

    #endregion

    /// <summary>
    /// Only Position-based moves are accepted; a PointD target is logged as a warning and then
    /// rejected with the same message in the exception.
    /// </summary>
    public void MoveTo(object key, PointD position)
    {
      var message = "Operation move to is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }

    public void MoveTo(object key, Position position)
    {
      // Goes through the property so that a real change raises CurrentStagePositionChanged. The
      // key argument is not used.
      CurrentStagePosition = position;
    }

    public void MoveToAsync(object key, PointD position)
    {
      const string message = "Operation 'move to' is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }

    /// <summary>
    /// Completes synchronously in the same way as MoveTo; no background work is started.
    /// </summary>
    public void MoveToAsync(object key, Position position)
    {
      CurrentStagePosition = position;
    }

    /// <summary>
    /// Both GrabImage overloads and the operations below follow one pattern: they log a warning,
    /// then throw NotSupportedOperation carrying the same text, so callers must catch it or avoid
    /// the call.
    /// </summary>
    public string GrabImage(object key, IAcquisitionParameters acquisitionParameters)
    {
      const string message = "Operation 'grab image' is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }

    public string GrabImage(object key, Position stagePosition, IAcquisitionParameters acquisitionParameters)
    {
      const string message = "Operation 'grab image' is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }

    public TimeSpan EstimateAcquisitionTime(ITileLayer tileLayer)
    {
      const string message = "Operation 'estimate acquisition time' is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }
    
    /// <summary>
    /// Accepts and discards the correction; GetPositionCorrection always returns empty lengths,
    /// whatever was passed in here.
    /// </summary>
    public void SetPositionCorrection(Length x, Length y)
    {
      
    }
    
     public void GetPositionCorrection(out Length x, out Length y)
     {
       x = Length.Empty;
       y = Length.Empty;
     }

    public void ApplyTileSetDefinition(object key, ITileLayer tileLayer)
    {
      const string message = "Operation 'apply tile set definition' is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }

    /// <summary>
    /// Returning false lets callers check before calling ApplyTileSetDefinition, which would throw.
    /// </summary>
    public bool CanApplyTileSetDefinition(ITileLayer tileLayer)
    {
      return false;
    }

    public void ApplyMicroscopeSettings(ITileLayer tileLayer)
    {
      const string message = "Operation 'apply Microscope settings to Tile Set' is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }

    public void ApplyAcquisitionParameters(object key, IAcquisitionParameters parameterObject)
    {
      const string message = "Operation 'apply Microscope settings is not supported for microscope offline mode.";
      Log.Write(message, LogSeverity.Warning, "Developer2", "PerseusApplication");

      throw new NotSupportedOperation(message);
    }

    public bool IsStageRotationSupported
    {
      get { return false; }
    }

    public bool CanRotateStage
    {
      get { return false; }
    }

    #region IPluginInteroperability Events

    public event EventHandler<EventArgs<bool>> CanRotateStageChanged;

    #endregion

    #region IPluginInteroperability Events

    public event EventHandler IsStageMovingChanged;

    #endregion

    private bool isStageMoving;

    /// <summary>
    /// Raises IsStageMovingChanged only when the stored value actually changes. Because the setter
    /// is private, only this class can change the flag.
    /// </summary>
    public bool IsStageMoving
    {
      get { return isStageMoving; }
      private set
      {
        if (isStageMoving != value)
        {
          isStageMoving = value;
          if (IsStageMovingChanged != null)
          {
            IsStageMovingChanged(this, EventArgs.Empty);
          }
        }
      }
    }
  }
}
