// Stand-in for the company's file upload service (FileUpload.asmx): ChunkFile appends a chunk's
// bytes to <name>.part in the uploads folder (offset 0 starts the file afresh, a chunk out of
// order is refused), CommitFile moves the finished file to <name> there.
using System;
using System.IO;
using System.Xml.Linq;

namespace Services
{
	public static class FileUploadService
	{
		private static readonly XNamespace T = Program.Tempuri;

		public static XElement Answer(XElement operation, string dataFolder)
		{
			Directory.CreateDirectory(dataFolder);
			string name = operation.Name.LocalName;
			string path = Path.Combine(dataFolder, Path.GetFileName((string)operation.Element(T + "fileName")));
			bool result;
			switch (name)
			{
				case "ChunkFile":
					byte[] chunk = Convert.FromBase64String((string)operation.Element(T + "chunk") ?? "");
					long offset = (long)operation.Element(T + "offset");
					// A chunk must follow the bytes already received.
					result = offset == 0 || (File.Exists(path + ".part") && new FileInfo(path + ".part").Length == offset);
					if (result)
					{
						using (FileStream part = new FileStream(path + ".part", offset == 0 ? FileMode.Create : FileMode.Append))
						{
							part.Write(chunk, 0, chunk.Length);
						}
					}
					break;
				case "CommitFile":
					result = File.Exists(path + ".part");
					if (result)
					{
						File.Delete(path);
						File.Move(path + ".part", path);
						Console.WriteLine("Uploaded " + path + " for organisation " + (string)operation.Element(T + "organizationId")
							+ ", user " + (string)operation.Element(T + "brabenixUserId"));
					}
					break;
				default:
					throw new NotSupportedException("FileUpload has no operation " + name);
			}
			return new XElement(T + name + "Response", new XElement(T + name + "Result", result ? "true" : "false"));
		}
	}
}
