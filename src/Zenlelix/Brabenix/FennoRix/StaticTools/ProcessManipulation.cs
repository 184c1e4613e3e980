using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Zenlelix.Brabenix.FennoRix
{
	internal static class ProcessManipulation
	{
		/// <summary>
		/// The main window of the newest Internet Explorer process, as owner for message boxes and
		/// dialogs; null when none is open, which shows them without an owner.
		/// </summary>
		public static IWin32Window GetForemostIEWindow()
		{
			Process window = Process.GetProcessesByName("iexplore")
				.Where(process => process.MainWindowHandle != IntPtr.Zero)
				.OrderByDescending(process => process.StartTime)
				.FirstOrDefault();
			return window == null ? null : new WindowHandle(window.MainWindowHandle);
		}

		private class WindowHandle : IWin32Window
		{
			public WindowHandle(IntPtr handle)
			{
				Handle = handle;
			}

			public IntPtr Handle { get; private set; }
		}
	}
}
