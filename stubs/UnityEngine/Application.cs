// Stands in for UnityEngine.Application, Screen, SleepTimeout, Handheld, Debug, Gizmos and the platform enums.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public sealed class Application
	{
		/// <summary>
		/// Fixed at LinuxPlayer whatever the host is, while Unity reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isMobilePlatform { get { return false; } }
		/// <summary>
		/// Settable here and NotReachable until something sets it, while Unity's
		/// internetReachability is read-only and reflects the device.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevel(index); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadLevel(levelName); }
		public static void Quit() { PlayerPrefs.Save(); Engine.Quit(0); }
		/// <summary>
		/// Does nothing here, while Unity hands the URL to the system to open.
		/// </summary>
		public static void OpenURL(string url) { }
	}

	public sealed class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	// Android bridge; the platform is never Android here, so these are never called.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// Web download holder; nothing is fetched here.
	public class WWW : IDisposable
	{
		public string url;
		public WWW(string url) { this.url = url; }
		public float progress { get { return 0; } }
		public bool isDone { get { return false; } }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public void Dispose() { }
	}
}
