using System;
using System.Configuration;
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

		private static string Version()
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://localhost:" + HttpPort + "/Master/Version");
			request.Referer = "http://localhost/";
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
		}
	}
}
