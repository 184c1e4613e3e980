using System;
using System.IO;
using System.ServiceModel;
using Zenlelix.Brabenix.FennoRix.FileUploadService;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.UploadFile
{
	/// <remarks>
	/// Uploads a text file on this computer to the file upload service for an organisation and
	/// user. The portal posts the properties as JSON and names the method to call.
	/// </remarks>
	public class UploadTextFileInterface
	{
		/// <remarks>
		/// The file goes up in ChunkFile calls of at most this many bytes, then a CommitFile.
		/// </remarks>
		public const int ChunkSize = 65536;

		public string FileUploadServiceEndpointAddress { get; set; }

		public string FilePath { get; set; }

		public Guid OrganizationId { get; set; }

		public Guid BrabenixUserId { get; set; }

		public bool CanExecute()
		{
			return true;
		}

		/// <remarks>
		/// Sends the file's bytes in order and commits them; true when the service accepted every
		/// chunk and the commit. A file that can't be read or a service that can't be reached
		/// throws.
		/// </remarks>
		public bool UploadTextFile()
		{
			string fileName = Path.GetFileName(FilePath);
			FileUploadSoapClient client = new FileUploadSoapClient(new BasicHttpBinding(), new EndpointAddress(FileUploadServiceEndpointAddress));
			try
			{
				using (FileStream file = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
				{
					byte[] buffer = new byte[ChunkSize];
					long offset = 0;
					do
					{
						int read = file.Read(buffer, 0, ChunkSize);
						byte[] chunk = new byte[read];
						Array.Copy(buffer, chunk, read);
						if (!client.ChunkFile(fileName, offset, chunk))
						{
							return false;
						}
						offset += read;
					}
					while (offset < file.Length);
				}
				return client.CommitFile(fileName, OrganizationId, BrabenixUserId);
			}
			finally
			{
				client.Abort();
			}
		}
	}
}
