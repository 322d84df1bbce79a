/*
 * Tests the offline manager through IMicroscopeManager and the plugin interfaces. They cover its
 * fixed identity, the static Online flag read from a config file beside the assembly, and stage
 * moves that are kept and reported only on change. They also check that instrument operations are
 * refused with NotSupportedOperation plus a logged Warning, and that imaging state and
 * capabilities are empty. xUnit builds a new class instance per test, so each test gets its own
 * manager.
 */
namespace Tests
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.Runtime.CompilerServices;
  using System.Runtime.Loader;
  using Rendario.Applications.Perseus.Base.Interfaces;
  using Rendario.Applications.Perseus.Base.Types;
  using Rendario.Applications.Perseus.Plugin.Interfaces;
  using Rendario.Applications.Perseus.Plugin.Offline.Manager;
  using Rendario.Types;
  using Xunit;

  public class OfflineMicroscopeManagerTests
  {
    private readonly IMicroscopeManager manager = new OfflineMicroscopeManager(Guid.NewGuid());

    [Fact]
    public void DescribesItselfAsADisconnectedOfflineMicroscope()
    {
      var guid = Guid.NewGuid();
      IMicroscopeManager described = new OfflineMicroscopeManager(guid);

      // PluginGuid is reached by casting, so the manager must also implement IPluginDescriptor, or
      // the cast throws InvalidCastException.
      Assert.Equal(guid, ((IPluginDescriptor)described).PluginGuid);
      Assert.Equal("Offline", described.MicroscopeModel);
      Assert.Equal(new Version(1, 0, 0, 0), described.MicroscopeVersion);
      Assert.False(described.IsConnected);
      Assert.Equal(MicroscopeConnectionState.Disconnected, described.ConnectionState);
    }

    /// <summary>
    /// A null value writes no config file, and both that and an empty value give false. "true"
    /// gives true. An expected null means the static initializer must throw.
    /// </summary>
    [Theory]
    [InlineData(null, false)]
    [InlineData("", false)]
    [InlineData("true", true)]
    [InlineData("maybe", null)]
    public void ReadsOnlineFromTheSettingsFileBesideTheAssembly(string value, bool? expected)
    {
      // Online is static, so it is read once per loaded type. Copying the assembly into a fresh
      // folder and loading the copy gives a new initializer that reads the config file beside that
      // copy.
      var source = typeof(OfflineMicroscopeManager).Assembly.Location;
      var folder = Directory.CreateTempSubdirectory().FullName;
      var copy = Path.Combine(folder, Path.GetFileName(source));
      File.Copy(source, copy);
      if (value != null)
      {
        File.WriteAllText(copy + ".config", "<configuration><appSettings><add key=\"Online\" value=\"" + value + "\" /></appSettings></configuration>");
      }

      // The second argument makes the context collectible. The Unload in finally releases it after
      // each case, even when an assertion fails.
      var context = new AssemblyLoadContext(folder, true);
      try
      {
        // The type comes from the copy, not from typeof(OfflineMicroscopeManager), so its statics
        // are read through reflection.
        var type = context.LoadFromAssemblyPath(copy).GetType(typeof(OfflineMicroscopeManager).FullName);
        if (expected == null)
        {
          // RunClassConstructor forces static initialization, and an exception thrown there
          // arrives wrapped in TypeInitializationException.
          Assert.Throws<TypeInitializationException>(() => RuntimeHelpers.RunClassConstructor(type.TypeHandle));
        }
        else
        {
          // GetField finds only public fields by default, so Online must be a public static field,
          // read here with a null instance.
          Assert.Equal(expected, type.GetField("Online").GetValue(null));
        }
      }
      finally
      {
        context.Unload();
      }
    }

    [Fact]
    public void KeepsTheStagePositionItIsGivenAndReportsEachChange()
    {
      var reported = new List<Position>();
      manager.CurrentStagePositionChanged += (sender, e) => reported.Add(e.Position);

      manager.MoveTo(null, new Position(1, 2));
      Assert.Equal(new Position(1, 2), manager.CurrentStagePosition);
      manager.MoveToAsync(null, new Position(3, 4));
      Assert.Equal(new Position(3, 4), manager.CurrentStagePosition);
      // Position is a record with value equality, so this move to the current (3, 4) raises no
      // event and reported keeps exactly two entries.
      manager.MoveTo(null, new Position(3, 4));

      Assert.Equal(new[] { new Position(1, 2), new Position(3, 4) }, reported);
    }

    [Fact]
    public void RefusesEveryOperationThatNeedsAnInstrumentWithALoggedWarning()
    {
      // The PointD overloads of MoveTo and MoveToAsync are refused, while the Position overloads
      // above are accepted.
      var operations = new Action[]
      {
        () => manager.MoveTo(null, new PointD()),
        () => manager.MoveToAsync(null, new PointD()),
        () => manager.GrabImage(null, null),
        () => manager.GrabImage(null, new Position(5, 6), null),
        () => manager.EstimateAcquisitionTime(null),
        () => manager.ApplyTileSetDefinition(null, null),
        () => manager.ApplyMicroscopeSettings(null),
        () => manager.ApplyAcquisitionParameters(null, null),
      };
      // The position is set first so that each refusal can be checked to leave it at (1, 2).
      manager.CurrentStagePosition = new Position(1, 2);
      var log = new StringWriter();
      var listener = new TextWriterTraceListener(log);
      Trace.Listeners.Add(listener);
      try
      {
        foreach (var operation in operations)
        {
          // The log is cleared per operation so that its asserts see only that operation's output.
          log.GetStringBuilder().Clear();
          var refusal = Assert.Throws<NotSupportedOperation>(operation);
          // Flush pushes the listener's buffered text into the StringWriter before it is read.
          Trace.Flush();
          Assert.Contains("Warning", log.ToString());
          Assert.Contains(refusal.Message, log.ToString());
          Assert.Equal(new Position(1, 2), manager.CurrentStagePosition);
        }
      }
      finally
      {
        // Trace.Listeners is global, so the listener is removed even on failure, keeping it from
        // capturing output from other tests.
        Trace.Listeners.Remove(listener);
      }
    }

    [Fact]
    public void HasNoImagingStateOrCapability()
    {
      var interoperability = (IPluginInteroperability)manager;
      Assert.False(manager.PreviewHereWithHfwSupported || manager.SubTileSupported || manager.SparseTileSetsSupported);
      Assert.False(interoperability.IsStageRotationSupported || interoperability.CanRotateStage || interoperability.IsStageMoving);
      Assert.False(manager.CanApplyTileSetDefinition(null));
      Assert.Equal(Length.Empty, manager.Hfw);
      Assert.Same(FovRectangle.Empty, manager.CurrentFov);

      manager.StatusList.Add(new MicroscopeMessage());
      // A message added through StatusList is not kept, so the collection stays empty.
      Assert.Empty(manager.StatusList);

      manager.SetPositionCorrection(new Length(), new Length());
      // The correction set just before is not stored, and both values read back are Length.Empty.
      manager.GetPositionCorrection(out var x, out var y);
      Assert.Equal(Length.Empty, x);
      Assert.Equal(Length.Empty, y);
    }
  }
}
