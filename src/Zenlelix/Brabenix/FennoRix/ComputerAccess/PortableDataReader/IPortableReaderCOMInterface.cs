/*
 * Contract for a portable reader component with two entry points: one reads from a reader on a
 * named COM port, the other uploads an existing file path. Read-only properties report the path,
 * status and results, while settable ones carry the store code, validation flag, type key and
 * organization.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.PortableDataReader
{
	public interface IPortableReaderCOMInterface
	{
		string FilePath { get; }

		string Status { get; }

		int StatusCode { get; }

		string StoreCode { get; set; }

		string ReaderStoreCode { get; }

		string PhysicalInventoryBatchId { get; }

		bool ValidateStoreCode { get; set; }

		byte PhysicalInventoryTypeKey { get; set; }

		Guid OrganizationId { get; set; }

		void GetPortableReaderFile(string comPort, string readerType, string parentId, string brabenixUserId, string login);

		string PopulateDeviceList();

		void GetFilePathFromUser();

		void UploadExistingFile(string filePath, string parentId, string brabenixUserId, string login, string storeCode);

		string GetListOfUPCs();
	}
}
