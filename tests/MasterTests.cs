/*
 * Exercises the portal's Master and SaveFile endpoints through a Portal helper. Each test sends
 * requests by path, optionally with a body of key=value lines separated by "\n", and checks the
 * text answer. One test also hooks the listener's master-values event to see what reaches the log
 * context.
 */
using System;
using System.IO;
using Xunit;

namespace FennoRix.Tests
{
	public class MasterTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own Portal, and
		/// Dispose closes it.
		/// </summary>
		private readonly Portal _portal = new Portal();

		public void Dispose()
		{
			_portal.Dispose();
		}

		[Fact]
		public void VersionAndCapabilityAreAnswered()
		{
			string version = _portal.Send("Master/Version");
			Assert.Matches(@"^\d+\.\d+\.\d+$", version);
			// Version.js wraps the same version string in a script assignment.
			Assert.Equal("window.loadedFennoRixVersion = '" + version + "';", _portal.Send("Master/Version.js"));
			Assert.Equal("true", _portal.Send("Master/CanExecute"));
			Assert.Equal(version, _portal.Send("SaveFile/Version"));
		}

		[Fact]
		public void OrganizationAndUserIdsAreHandedToTheLogContext()
		{
			NotifyOfMasterValuesSetArgsCatcher catcher = new NotifyOfMasterValuesSetArgsCatcher(_portal.Listener);
			// Bodies are key=value lines. The event caught below must carry exactly the values
			// sent.
			Assert.Equal("Success!", _portal.Send("Master/SetOrganizationId", "organizationId=org-1"));
			Assert.Equal("Success!", _portal.Send("Master/SetBrabenixUserId", "brabenixId=user-7"));
			Assert.Equal("org-1", catcher.Last.OrganizationId);
			Assert.Equal("user-7", catcher.Last.BrabenixUserId);
		}

		[Fact]
		public void OnlyAllowedSitesAreServed()
		{
			// An unknown referer, an unknown function and an unknown class all answer with text
			// that starts with "Error".
			Assert.StartsWith("Error: Request sent from invalid site: http://elsewhere.example/", _portal.Send("Master/Version", referer: "http://elsewhere.example/"));
			Assert.StartsWith("Error", _portal.Send("Master/Unknown"));
			Assert.StartsWith("Error", _portal.Send("Nobody/Version2"));
			// An OPTIONS request without an Origin header gets an empty body.
			Assert.Equal("", _portal.Send("Master/Version", method: "OPTIONS"));
			Assert.Equal("http://localhost:8000", Preflight("http://localhost:8000"));
			Assert.Null(Preflight("http://elsewhere.example"));
		}

		private string Preflight(string origin)
		{
			var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://localhost:" + _portal.Port + "/Master/Version");
			request.Method = "OPTIONS";
			request.Headers["Origin"] = origin;
			request.Headers["Access-Control-Request-Method"] = "POST";
			using (var response = request.GetResponse())
			{
				Assert.Equal(origin == "http://localhost:8000" ? "POST" : null, response.Headers["Access-Control-Allow-Methods"]);
				return response.Headers["Access-Control-Allow-Origin"];
			}
		}

		[Fact]
		public void SaveFileWritesTheDataAndReportsFailures()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			// SaveFile does it all in one call: both fields in one body, written at once.
			Assert.Equal("Success!", _portal.Send("SaveFile/SaveFile", "filename=" + path + "\ndata=line one"));
			Assert.Equal("line one", File.ReadAllText(path));
			Assert.Equal("Saved Successfully", _portal.Send("SaveFile/Status"));

			// The same save in three calls: file name, then data, then Save. The second write
			// replaces "line one" with "second".
			Assert.Equal("Success!", _portal.Send("SaveFile/SetFilename", "filename=" + path));
			Assert.Equal("Success!", _portal.Send("SaveFile/SetData", "data=second"));
			Assert.Equal("Success!", _portal.Send("SaveFile/Save"));
			Assert.Equal("second", File.ReadAllText(path));
			Assert.Equal("True", _portal.Send("SaveFile/CanExecute"));

			// Each failure is reported in the answer text. DebugMessage then still holds the
			// exception of the last failed save.
			Assert.StartsWith("Error in SaveFile: setting Filename", _portal.Send("SaveFile/SetFilename", ""));
			Assert.Contains("Filename not assigned, cannot save", _portal.Send("SaveFile/SaveFile", "filename=\ndata=x"));
			Assert.Contains("DirectoryNotFoundException", _portal.Send("SaveFile/SaveFile", "filename=/no/such/dir/x.txt\ndata=x"));
			Assert.Contains("DirectoryNotFoundException", _portal.Send("SaveFile/DebugMessage"));
			File.Delete(path);
		}

		private class NotifyOfMasterValuesSetArgsCatcher
		{
			/// <summary>
			/// The arguments of the most recent event, or null before any.
			/// </summary>
			public Zenlelix.Brabenix.FennoRix.NotifyOfMasterValuesSet Last;

			public NotifyOfMasterValuesSetArgsCatcher(Zenlelix.Brabenix.FennoRix.PortListener listener)
			{
				// The event's arguments are cast to NotifyOfMasterValuesSet, so another type here
				// would throw inside the handler.
				listener._newMasterValuesSetEvent += (sender, e) => Last = (Zenlelix.Brabenix.FennoRix.NotifyOfMasterValuesSet)e;
			}
		}
	}
}
