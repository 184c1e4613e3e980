using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.UploadFile;

namespace FennoRix.Tests
{
	/// <summary>
	/// Uploads through the portal's join to the services stand-in (stubs/services, built by
	/// tests/run), started here on a free port with a fresh data folder.
	/// </summary>
	public class UploadTests : IDisposable
	{
		private readonly Portal _portal = new Portal();
		private readonly ServicesStandIn _services = new ServicesStandIn();

		public void Dispose()
		{
			_portal.Dispose();
			_services.Dispose();
		}

		private string Upload(string method, string filePath)
		{
			return _portal.Send("UploadTextFileInterface/" + method, "{\"FileUploadServiceEndpointAddress\":\"" + _services.Url("FileUpload.asmx")
				+ "\",\"FilePath\":\"" + filePath + "\",\"OrganizationId\":\"" + Guid.NewGuid()
				+ "\",\"BrabenixUserId\":\"" + Guid.NewGuid() + "\"}");
		}

		private void AssertUploadedWhole(byte[] bytes)
		{
			string path = Path.Combine(_services.Folder, bytes.Length + ".txt");
			File.WriteAllBytes(path, bytes);
			Assert.Equal("true", Upload("UploadTextFile", path));
			Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(_services.Folder, "uploads", bytes.Length + ".txt")));
		}

		private static byte[] Lines(int length)
		{
			byte[] line = Encoding.UTF8.GetBytes("4012345678901\t3\tcafé\r\n");
			return Enumerable.Range(0, length).Select(i => line[i % line.Length]).ToArray();
		}

		[Fact]
		public void TextFilesArriveWholeAndFailuresAnswerTheErrorText()
		{
			Assert.Equal("true", Upload("CanExecute", ""));
			AssertUploadedWhole(Encoding.UTF8.GetBytes("UPC\tCount\r\n4012345678901\t3\r\n0001234567890\t12\r\nné\n"));
			AssertUploadedWhole(Lines(UploadTextFileInterface.ChunkSize * 3 + 1234));

			Assert.Equal("Error Invalid function call sent to the Zenlelix.Brabenix.FennoRix.ComputerAccess.UploadFile.UploadTextFileInterface class. Function: UploadTextFile",
				Upload("UploadTextFile", Path.Combine(_services.Folder, "missing.txt")));
			Assert.Equal("Error Invalid function call sent to the Zenlelix.Brabenix.FennoRix.ComputerAccess.UploadFile.UploadTextFileInterface class. Function: Upload",
				Upload("Upload", Path.Combine(_services.Folder, "missing.txt")));
			Assert.False(File.Exists(Path.Combine(_services.Folder, "uploads", "missing.txt")));
		}

		[Fact]
		public void FilesOnAChunkBoundaryOrEmptyArriveWhole()
		{
			AssertUploadedWhole(new byte[0]);
			AssertUploadedWhole(Lines(UploadTextFileInterface.ChunkSize));
			AssertUploadedWhole(Lines(UploadTextFileInterface.ChunkSize * 2));
			AssertUploadedWhole(Lines(UploadTextFileInterface.ChunkSize + 1));
		}
	}
}
