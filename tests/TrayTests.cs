using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenlelix.Brabenix.FennoRix;

namespace FennoRix.Tests
{
	public class TrayTests
	{
		private static readonly string HttpPort = ConfigurationManager.AppSettings["HttpPort#"];

		private static string Version(string function = "Version", string body = null)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://localhost:" + HttpPort + "/Master/" + function);
			request.Referer = "http://localhost/";
			if (body != null)
			{
				request.Method = "POST";
				using (var writer = new StreamWriter(request.GetRequestStream()))
				{
					writer.Write(body);
				}
			}
			using (var reader = new StreamReader(request.GetResponse().GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}

		[Fact]
		public void TrayMenuStopsStartsAndExits()
		{
			SystemTrayNotify tray = new SystemTrayNotify();
			NotifyIcon icon = (NotifyIcon)typeof(SystemTrayNotify).GetField("_notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tray);
			Func<string, MenuItem> menu = text => icon.ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == text);
			try
			{
				Assert.Equal("Listening", icon.Text);
				Assert.False(menu("Start").Enabled);
				Assert.Matches(@"^\d+\.\d+\.\d+$", Version());
				Assert.Equal("Success!", Version("SetOrganizationId", "organizationId=org-9"));
				Assert.Equal("org-9", log4net.GlobalContext.Properties["OrgId"]);
				Assert.StartsWith("Error", Version("NoSuchFunction"));
				AssertLogged("Regular", "Request Context: Master/SetOrganizationId");
				AssertLogged("Error", "Function: NoSuchFunction");

				menu("Stop").PerformClick();
				Assert.Equal("Stopped", icon.Text);
				Assert.True(menu("Start").Enabled);
				Assert.False(menu("Stop").Enabled);
				Assert.Throws<WebException>(() => Version());

				menu("Start").PerformClick();
				Assert.Equal("Listening", icon.Text);
				Assert.Matches(@"^\d+\.\d+\.\d+$", Version());
			}
			finally
			{
				menu("Exit").PerformClick();
			}
			Assert.True(tray.IsDisposed);
			Assert.Throws<WebException>(() => Version());

			// A start that fails half-way ends, rather than running on with no tray icon or listeners.
			string startIcon = Path.Combine(Path.GetDirectoryName(typeof(SystemTrayNotify).Assembly.Location), "start.ico");
			File.Move(startIcon, startIcon + ".moved");
			try
			{
				Assert.True(new SystemTrayNotify().IsDisposed);
			}
			finally
			{
				File.Move(startIcon + ".moved", startIcon);
			}
		}

		private static void AssertLogged(string folder, string text)
		{
			string logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FennoRix", "logs", folder);
			for (int tries = 0; tries < 50 && !Directory.GetFiles(logFolder).Any(file => File.ReadAllText(file).Contains(text)); tries++)
			{
				System.Threading.Thread.Sleep(100);
			}
			Assert.Contains(Directory.GetFiles(logFolder), file => File.ReadAllText(file).Contains(text));
			// The file in use is named after the day the program started.
			Assert.Equal("FennoRix_Log_" + Process.GetCurrentProcess().StartTime.ToUniversalTime().ToString("yy-MM-dd") + ".txt",
				Path.GetFileName(Directory.GetFiles(logFolder).OrderBy(File.GetLastWriteTimeUtc).Last()));
		}
	}
}
