/*
 * Starts the tray application: it ends other running copies of the same executable, adds a
 * startup-folder shortcut, asks Windows to let the Edge app reach localhost, and then runs a
 * message loop around SystemTrayNotify. If the startup steps throw, it relaunches itself elevated
 * with an extra argument and exits. Main, IsAdmin and RestartAsAdmin share the stored command-line
 * arguments, and the extra argument is what lets the relaunched copy count as admin.
 */
using IWshRuntimeLibrary;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

namespace Zenlelix.Brabenix.FennoRix
{
	static class Program
	{
		private static string EXEC_PATH = Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData);
		private static string LOG_PATH = EXEC_PATH + @"\FennoRix";
		private const string ADMIN_START_ARG = "-adminstart";
		private static string[] Args;

		internal static bool IsAdmin
		{
			get
			{
				try
				{
					if (Args != null)
					{
						// The elevation marker counts as admin without checking the token, so a
						// relaunched copy does not try to relaunch again.
						if (Args.Any(arg => arg == ADMIN_START_ARG))
						{
							return true;
						}
					}
					WindowsIdentity identity = WindowsIdentity.GetCurrent();
					WindowsPrincipal principal = new WindowsPrincipal(identity);
					return principal.IsInRole(WindowsBuiltInRole.Administrator);
				} catch (Exception e)
				{
					// A failure to query the identity counts as not admin, so RestartAsAdmin will
					// attempt elevation.
					Logger.Error("Failed to check if 'Is Admin'... defaulting to false", e);
					return false;
				}
			}
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				Logger.Info("Starting FennoRix version: " + Assembly.GetEntryAssembly().GetName().Version);
				// Args must be stored before any step that can lead to RestartAsAdmin, which reads
				// it to build the relaunch arguments.
				Args = args;
				KillAllProcsOldToNew();
				CreateShortcut();
				EnableLoopbackForEdge();
			} catch (Exception e)
			{
				// CreateShortcut and EnableLoopbackForEdge log their own failures, so an exception
				// reaching here comes from logging or from ending other instances; Main then
				// returns without a message loop after requesting the elevated copy.
				Logger.Error(e, null);
				RestartAsAdmin();
				return;
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			SystemTrayNotify trayNotify = new SystemTrayNotify();
			// A tray object that is already disposed after construction ends Main without starting
			// the loop; otherwise its disposal ends the program through Exit.
			if (!trayNotify.IsDisposed)
			{
				trayNotify.Disposed += new EventHandler(Exit);
			}
			else
			{
				return;
			}

			Application.ThreadException += Application_ThreadException;
			// Runs the message loop with no main form, so it continues until Exit calls
			// Application.Exit.
			Application.Run();
		}

		static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			Logger.Error("Fatal error", e == null ? null : e.Exception);
		}

		private static void CreateShortcut()
		{
			try
			{
				Logger.Info("Checking if a auto-start shortcut needs to be created");
				// A shortcut in the user's Startup folder makes Windows launch the program at
				// sign-in; an existing file with that name is left untouched, whatever it points
				// to.
				string startupPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
				string shortcutPath = startupPath + "\\FennoRix.lnk";
				if (File.Exists(shortcutPath))
				{
					Logger.Info("Auto-start shortcut exists");
					return;
				}
				Logger.Info("Creating shortcut for Link at " + startupPath);
				WshShell shell = new WshShell();
				var shortcut = (IWshShortcut)(shell.CreateShortcut(shortcutPath));
				shortcut.Description = "Shortcut For FennoRix";
				shortcut.TargetPath = Assembly.GetExecutingAssembly().Location;
				shortcut.Save();
				Logger.Info("Successfully created shortcut");
			} catch (Exception e)
			{
				Logger.Error("Failed to create shortcut", e);
			}
		}

		private static void EnableLoopbackForEdge()
		{
			try
			{
				Logger.Info("Attempting to enable localhost loopback for Microsoft Edge...");
				using (Process process = new Process())
				{
					process.StartInfo = new ProcessStartInfo
					{
						FileName = "cmd.exe",
						RedirectStandardInput = true,
						RedirectStandardOutput = true,
						RedirectStandardError = true,
						CreateNoWindow = true,
						UseShellExecute = false
					};
					process.Start();
					// Grants the Edge app package a loopback exemption so it can reach a localhost
					// listener; closing standard input afterwards lets cmd exit.
					process.StandardInput.WriteLine(@"CheckNetIsolation LoopbackExempt -a -n=Microsoft.MicrosoftEdge_8wekyb3d8bbwe");
					process.StandardInput.Flush();
					process.StandardInput.Close();
					// Waits at most 30000 ms; on timeout it only logs and still reads the output
					// streams.
					if (!process.WaitForExit(30000))
					{
						Logger.Error("Command Line process took longer than 30 seconds to exit! Not waiting any longer...", null);
					}
					string output = process.StandardOutput.ReadToEnd();
					Logger.Info(string.Format(@"Result: {0}", output));
					string error = process.StandardError.ReadToEnd();
					// Any text on standard error becomes an exception that the catch below logs,
					// so this method does not throw to Main.
					if (!string.IsNullOrWhiteSpace(error))
					{
						throw new InvalidOperationException(error);
					}
				}
			} catch (Exception e)
			{
				Logger.Error("Error attempting to enable localhost loopback for Microsoft Edge", e);
			}
		}

		private static void Exit(object sender, EventArgs e)
		{
			Logger.Info("Shutting down program");
			Logger.Shutdown();
			Application.Exit();
			Process.GetCurrentProcess().Close();
		}

		private static void KillAllProcsOldToNew()
		{
			// Matches processes by the entry executable's file name, so the result includes this
			// process, which the loop skips by Id.
			Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location));
			Logger.Info(@"Found " + processes.Count() + " other fennorix processes running");
			if (processes.Count() > 0)
			{
				Logger.Info(@"Killing Other Instances from oldest to newest");
				// Ordered oldest first by start time; every other copy is killed, and an exception
				// from StartTime or Kill propagates to Main, which then requests elevation.
				IOrderedEnumerable<Process> oldestFirst = processes.OrderBy(proc => proc.StartTime);
				processes = oldestFirst.ToArray();
				Logger.Info(@"Found " + processes.Length + " processes running.");
				foreach (Process proc in oldestFirst)
				{
					if (Process.GetCurrentProcess().Id != proc.Id)
					{
						proc.Kill();
					}
				}
			}
		}

		/// <summary>
		/// Relaunches the executable with the 'runas' verb, which asks Windows for elevation, and
		/// appends the marker argument: arguments '-x' become '-x -adminstart'. When already admin
		/// it does nothing.
		/// </summary>
		public static void RestartAsAdmin()
		{
			if (!IsAdmin)
			{
				Logger.Info("Restarting as admin");
				Process proc = new Process();
				proc.StartInfo.FileName = Assembly.GetExecutingAssembly().Location;
				proc.StartInfo.Verb = "runas";
				if (Args == null || Args.Length == 0)
				{
					proc.StartInfo.Arguments = ADMIN_START_ARG;
				}
				else
				{
					var args = Args.Concat(new[] { ADMIN_START_ARG });
					proc.StartInfo.Arguments = string.Join(" ", args);
				}
				proc.Start();
			}
		}
	}
}
