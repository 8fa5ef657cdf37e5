// Stand-in for Unity's Screen, SleepTimeout, SystemInfo, Ping and AndroidJavaClass/Object (engine not rebuilt): values of a desktop with no Android device.
using System;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}

	public static class Screen
	{
		// The driver (player or a test) may set the size; default 1280x720.
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The size changes at once and the fullscreen flag is ignored, whereas Unity applies a
			// resolution switch only when the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		public static string processorType
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); }
		}

		public static int processorFrequency
		{
			// A fixed 0 here, where Unity reports the processor's frequency in MHz.
			get { return 0; }
		}

		public static int systemMemorySize
		{
			get
			{
				// The megabytes the garbage collector may use, which can be a process or container
				// limit rather than installed memory; 4096 when that reads 0.
				long mb = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024);
				return mb > 0 ? (int)mb : 4096;
			}
		}

		public static string operatingSystem
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
		}

		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string graphicsDeviceName
		{
			get { return "Null Device"; }
		}

		public static string graphicsDeviceVersion
		{
			get { return "NULL 1.0 [1.0]"; }
		}
	}

	// Only this machine is reachable here: a loopback address gets a real answer, any other never answers (callers time out).
	public sealed class Ping
	{
		volatile bool _done;
		int _time = -1;

		public Ping(string address)
		{
			this.ip = address;
			IPAddress a;
			if (IPAddress.TryParse(address, out a) && IPAddress.IsLoopback(a))
			{
				Task.Run(() =>
				{
					var sw = System.Diagnostics.Stopwatch.StartNew();
					try
					{
						using (var p = new System.Net.NetworkInformation.Ping())
						{
							var r = p.Send(a, 1000);
							_time = r.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)r.RoundtripTime : -1;
						}
					}
					catch (Exception)
					{
						_time = (int)sw.ElapsedMilliseconds;
					}
					_done = true;
				});
			}
		}

		public string ip { get; private set; }

		public bool isDone
		{
			get { return _done; }
		}

		public int time
		{
			get { return _done ? _time : -1; }
		}

		/// <summary>
		/// Does nothing here, so a loopback ping already started still runs to its end.
		/// </summary>
		public void DestroyPing()
		{
		}
	}

	// The Android device is absent: every call does nothing and returns the type's default, or a new plain object (no raw pointer) for a Java object.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Result<T>();
		}

		public T Get<T>(string fieldName)
		{
			return Result<T>();
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Result<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return Result<T>();
		}

		static T Result<T>()
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
		}

		public IntPtr GetRawObject()
		{
			return IntPtr.Zero;
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class AndroidJNIHelper
	{
		public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
		{
			// No conversion takes place: the result is the type's default, null for an array type,
			// where Unity copies the Java array's elements.
			return default(ArrayType);
		}
	}
}
