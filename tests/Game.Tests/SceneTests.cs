// What each test of the start's scene shares: its own PlayerPrefs file, script errors failing the test, the start booted.
using UnityEngine;

public abstract class SceneTests : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	readonly Action<Exception> logError = Engine.Error;

	protected SceneTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		Engine.Error = e => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
		Host.Boot();
	}

	public void Dispose() { Payment.answerPaid = false; TimeScale.SetNormalTimeScale(1); Engine.FrameTime = 1f / 30; Engine.Error = logError; File.Delete(prefs); }

	protected static string Run(params string[] lines) { return string.Concat(lines.Select(Host.Run)); }

	protected static void Restart() { Run("quit"); Host.Boot(); }
}
