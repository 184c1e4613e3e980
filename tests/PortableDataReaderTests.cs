/*
 * Drives the portal's PortableDataReaderInterface endpoints as a user would. Serial readers are
 * python emulators on /dev/ttyUSB7x paths, and DataLogic devices are a folder named by
 * WINDOWS_CE_DEVICE_FOLDER. readFile asks for a reader's file, answers the save dialog with a path
 * in the test folder, and polls StatusCode until it leaves "0". In these tests "1" follows
 * connection and file errors, "2" follows a store code mismatch, and "3" follows a finished read.
 * Emulators, the temporary folder and the environment variable are per-test state that Dispose
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.PortableDataReader;

namespace FennoRix.Tests
{
	/// <summary>
	/// The handheld reader jobs as the portal drives them. Serial readers are stubs/readers/reader.py
	/// (python3 and socat) on /dev/ttyUSB7x; the program's file dialogs are answered as a user does.
	/// </summary>
	public class PortableDataReaderTests : IDisposable
	{
		/// <summary>
		/// Appended to request bodies; the user lines the upload requests carry.
		/// </summary>
		private const string User = "brabenixId=6f1c2a9e-3b7d-4c1e-9a55-0d2f4e8b7c31\nuserLogin=clerk";
		private readonly Portal _portal = new Portal();
		private readonly List<Process> _readers = new List<Process>();
		/// <summary>
		/// A unique folder per test instance holds saved files, inventories and sockets, so tests
		/// share nothing on disk.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "pdr-" + Guid.NewGuid());

		public PortableDataReaderTests()
		{
			Directory.CreateDirectory(_folder);
			// Mono's save dialog opens on the desktop folder and refuses any file name while it is missing.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
		}

		public void Dispose()
		{
			_portal.Dispose();
			foreach (Process reader in _readers)
			{
				// Waiting for exit ensures each emulator is gone before its inventory folder is
				// deleted.
				reader.Kill();
				reader.WaitForExit();
			}
			// Environment variables are process-wide, so the device folder would otherwise leak
			// into later tests.
			Environment.SetEnvironmentVariable("WINDOWS_CE_DEVICE_FOLDER", null);
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void DeviceListNamesEachSerialPortTheWindowsWay()
		{
			startReader("pt2000", "/dev/ttyUSB70", "42");
			string[] devices = send("PopulateDeviceList").Split(';');
			PortableDataReaderInterface readers = new PortableDataReaderInterface();
			// Each device name ends with " (COMn)", n being its 1-based position, and getComPort
			// recovers "COMn" from it. For example, the first device yields "COM1".
			for (int i = 0; i < devices.Length; i++)
			{
				Assert.EndsWith(" (COM" + (i + 1) + ")", devices[i]);
				Assert.Equal("COM" + (i + 1), readers.getComPort(devices[i]));
			}
			Assert.Contains(devices, device => device.StartsWith("USB Serial Port (COM"));
			// PortableDataReaderList gives the same names, each followed by ";".
			Assert.Equal(string.Join(";", devices) + ";", send("PortableDataReaderList"));
		}

		[Fact]
		public void SerialReadersFillTheFileTheUserNames()
		{
			// The first inventory line is the store code the reader reports, and the rest are UPC
			// and count. Any run of spaces turns into a single tab in the saved file, e.g.
			// "012345678905   3" becomes "012345678905\t3".
			startReader("pt2000", "/dev/ttyUSB71", "42", "012345678905   3", "036000291452 12", "4006381333931 1", "725272730706 7");
			startReader("sp5500", "/dev/ttyUSB72", "0042", "012345678905 2", "096619756803 5");
			// "042" matches the PT2000's "42" and the SP5500's "0042" alike, so leading zeros do
			// not count in the comparison.
			send("SetStoreCode", "storeCode=042");
			send("ValidateStoreCode", "validate=true");

			Assert.Equal("3", readFile("/dev/ttyUSB71", "PerconPT2000", "pt.pdr"));
			Assert.Equal("File Saved to Local Disk", send("Status"));
			Assert.Equal("42\n012345678905\t3\n036000291452\t12\n4006381333931\t1\n725272730706\t7\n", File.ReadAllText(Path.Combine(_folder, "pt.pdr")));

			Assert.Equal("3", readFile("/dev/ttyUSB72", "MetrologicSP5500", "sp.pdr"));
			Assert.Equal("0042\n012345678905\t2\n096619756803\t5\n", File.ReadAllText(Path.Combine(_folder, "sp.pdr")));

			// A port that will not open, and a base unplugged after the first probe, end the read with an error.
			string refused = Path.Combine(_folder, "refused");
			// The path exists but is a Unix socket, not a terminal, so opening it as a serial port
			// fails.
			python("import socket,sys; socket.socket(socket.AF_UNIX).bind(sys.argv[1])", refused).WaitForExit();
			Assert.Equal("1", readFile(refused, "PerconPT2000", "refused.pdr"));
			Assert.StartsWith("Unable to connect to specified COM port", send("Status"));
			File.WriteAllText(Path.Combine(_folder, "refused.pdr"), "closed");
			// The emulated base reads one byte from the port, then closes it and removes the
			// /dev/ttyUSB74 link, so the port vanishes after the first probe.
			python("import os,sys; p=sys.argv[1]; m,s=os.openpty(); os.path.lexists(p) and os.unlink(p); os.symlink(os.ttyname(s),p); os.read(m,1); os.close(m); os.unlink(p)", "/dev/ttyUSB74");
			Portal.WaitUntil(() => File.Exists("/dev/ttyUSB74"));
			Assert.Equal("1", readFile("/dev/ttyUSB74", "MetrologicSP5500", "unplugged.pdr"));
			Assert.Equal("Failed to Initalize Base.", send("Status"));
		}

		[Fact]
		public void StoreCodesAreChecked()
		{
			startReader("pt2000", "/dev/ttyUSB73", "43", "012345678905 3");
			send("SetStoreCode", "storeCode=0042");
			send("ValidateStoreCode", "validate=true");
			Assert.Equal("2", readFile("/dev/ttyUSB73", "PerconPT2000", "other.pdr"));
			// The message shows the current store code as 42 although "0042" was set.
			Assert.Equal("The reader's Store Code does not match the current Store's Code (42)", send("Status"));

			string file = Path.Combine(_folder, "existing.pdr");
			File.WriteAllText(file, "042\n012345678905\t3\n");
			// An existing file whose code is "042" passes with "42" but fails with code 2 for "43"
			// and the non-numeric "x42".
			foreach (string storeCode in new[] { "42", "43", "x42" })
			{
				send("UploadExistingFile", "filePath=" + file + "\nparentId=\n" + User + "\nstoreCode=" + storeCode);
				Assert.Equal(storeCode == "42" ? "0" : "2", send("StatusCode"));
				Assert.Equal(storeCode == "42" ? "Waiting for user input" : "Store Code is not valid", send("Status"));
			}
			// With validation off, the mismatching "43" is accepted.
			send("ValidateStoreCode", "validate=false");
			send("UploadExistingFile", "filePath=" + file + "\nparentId=\n" + User + "\nstoreCode=43");
			Assert.Equal("0", send("StatusCode"));
		}

		[Fact]
		public void DataLogicDeviceFileIsCopied()
		{
			// The DataLogic reads below run with this Windows CE Services build number in the
			// local machine registry.
			Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows CE Services").SetValue("BuildNumber", 2029);
			string device = Path.Combine(_folder, "device");
			// The folder stands for the connected device and is not created yet, hence the first
			// error. DataLogic reads pass an empty port.
			Environment.SetEnvironmentVariable("WINDOWS_CE_DEVICE_FOLDER", device);
			send("SetStoreCode", "storeCode=42");
			send("ValidateStoreCode", "validate=true");
			Assert.Equal("1", readFile("", "DataLogic", "none.pdr"));
			Assert.Equal("Device could not be found. Please make sure the device is connected.", send("Status"));

			Directory.CreateDirectory(Path.Combine(device, "Backup", "brabenix", "data"));
			// A ricsinv.pdr under Backup/brabenix/data is copied unchanged to the file named in
			// the dialog.
			File.WriteAllText(Path.Combine(device, "Backup", "brabenix", "data", "ricsinv.pdr"), "42\n012345678905\t4\n");
			Assert.Equal("3", readFile("", "DataLogic", "dl.pdr"));
			Assert.Equal("Finished", send("Status"));
			Assert.Equal("42\n012345678905\t4\n", File.ReadAllText(Path.Combine(_folder, "dl.pdr")));
		}

		[Fact]
		public void PalExportIsConvertedWhenThereIsNoPdr()
		{
			Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows CE Services").SetValue("BuildNumber", 2029);
			string outFile = Path.Combine(_folder, "device", "Backup", "Pal", "Data", "OutFile");
			Environment.SetEnvironmentVariable("WINDOWS_CE_DEVICE_FOLDER", Path.Combine(_folder, "device"));
			// OutFile exists but is empty, which gives a different error from a missing device.
			Directory.CreateDirectory(outFile);
			send("SetStoreCode", "storeCode=42");
			Assert.Equal("1", readFile("", "DataLogic", "nofile.pdr"));
			Assert.Equal("We cannot find the file on the device.  Please make sure you have scanned data.", send("Status"));

			// Quoted, tab-separated CSV with CRLF endings. Traced through the expected file: the
			// store code becomes the first line, the counts 3 and 12 both come out as "01", the
			// blank line adds nothing, and the row with UPC 999 is left out.
			File.WriteAllText(Path.Combine(outFile, "Pal.INV.csv"), "\"42\"\t\"012345678905\"\t\"3\"\r\n\"42\"\t\"036000291452\"\t\"12\"\r\n\r\n\"42\"\t\"999\"\t\"1\"\r\n");
			Assert.Equal("3", readFile("", "DataLogic", "pal.pdr"));
			Assert.Equal("42\n012345678905\t01\n036000291452\t01\n", File.ReadAllText(Path.Combine(_folder, "pal.pdr")));
			// The failed nofile.pdr read left no file behind, and the conversion left nothing
			// besides its output.
			Assert.Equal(new[] { "pal.pdr" }, Directory.GetFiles(_folder).Select(Path.GetFileName));

			send("SetStoreCode", "storeCode=43");
			// With store code 43, the CSV's 42 gives code 2 and no output file.
			Assert.Equal("2", readFile("", "DataLogic", "pal43.pdr"));
			Assert.Equal("The reader's Store Code (42) does not match the current Store's Code (43)", send("Status"));
			Assert.False(File.Exists(Path.Combine(_folder, "pal43.pdr")));
		}

		[Fact]
		public void ExistingFileIsPickedAndItsUpcsListed()
		{
			string file = Path.Combine(_folder, "counted.pdr");
			File.WriteAllText(file, "42\n012345678905\t3\n036000291452\t12\n");
			// Opening the file dialog sets IsGettingFile. While it is open, both dialog requests
			// are refused.
			Assert.Equal("Success!", send("GetFilePathFromUser"));
			Assert.Equal("True", send("IsGettingFile"));
			Assert.Equal("Error in GetFilePathFromUser: Dialog already open", send("GetFilePathFromUser"));
			Assert.Equal("Error in GetPortableReaderFile: Dialog already open", send("GetPortableReaderFile", "comPort=\nreaderType=DataLogic\nparentId=\n" + User));
			Portal.AnswerFileDialog(file);
			Portal.WaitUntil(() => send("IsGettingFile") == "False");
			Assert.Equal(file, send("FilePath"));
			// UPCs of the chosen file, comma-separated in file order, without the store code line.
			Assert.Equal("012345678905,036000291452", send("GetListOfUPCs"));

			send("UploadExistingFile", "filePath=" + file + ".gone\nparentId=\n" + User + "\nstoreCode=42");
			Assert.Equal("1", send("StatusCode"));
			Assert.Equal("The file specified does not exist", send("Status"));
		}

		/// <summary>
		/// Every call goes to the PortableDataReaderInterface class.
		/// </summary>
		private string send(string function, string body = null)
		{
			return _portal.Send("PortableDataReaderInterface/" + function, body);
		}

		/// <summary>Asks for a reader's file, names it in the save dialog and waits for the outcome.</summary>
		private string readFile(string port, string readerType, string fileName)
		{
			Assert.Equal("Success!", send("GetPortableReaderFile", "comPort=" + port + "\nreaderType=" + readerType + "\nparentId=\n" + User));
			Portal.AnswerFileDialog(Path.Combine(_folder, fileName));
			// The first code other than "0" ends the wait, and a fresh read of it is returned.
			Portal.WaitUntil(() => send("StatusCode") != "0");
			return send("StatusCode");
		}

		private static Process python(string program, string argument)
		{
			// The argument reaches the program as sys.argv[1].
			return Process.Start(new ProcessStartInfo("python3", "-c \"" + program + "\" " + argument) { UseShellExecute = false });
		}

		/// <summary>Starts the reader emulator with an inventory of the given lines; returns once its port exists.</summary>
		private void startReader(string model, string port, params string[] inventory)
		{
			// Names the inventory after model and port, e.g. "pt2000" and "/dev/ttyUSB70" give
			// "pt2000-dev-ttyUSB70.txt".
			string file = Path.Combine(_folder, model + port.Replace('/', '-') + ".txt");
			File.WriteAllLines(file, inventory);
			// Resolved from the test assembly's file path: the first ".." drops the file name, and
			// the other four climb folders from there.
			string script = Path.GetFullPath(Path.Combine(new Uri(typeof(Portal).Assembly.CodeBase).LocalPath, "../../../../../stubs/readers/reader.py"));
			_readers.Add(Process.Start(new ProcessStartInfo("python3", string.Join(" ", script, model, port, file)) { UseShellExecute = false }));
			// The emulator creates the port path itself, so its existence means the reader is
			// ready.
			Portal.WaitUntil(() => File.Exists(port));
		}
	}
}
