/*
 * Exposes one PortableDataReaderInterface to HTTP callers, and loadResponseData picks a private
 * handler by function name. Setters read the request body, strip a fixed-length prefix from each
 * line, convert the rest where needed (Guid, byte, bool) and assign it to the shared interface
 * object, which keeps it for later actions. Action handlers such as GetPortableReaderFile and
 * uploadExistingFile read several lines in a fixed order and pass them on as strings. Getters turn
 * interface properties into response text. Most failures surface as thrown exceptions, though a
 * dialog that is already open is reported as an error string.
 */
using System;
using System.IO;
using System.Net;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.PortableDataReader;
using Zenlelix.Brabenix.FennoRix.Extensions;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
    internal class HTTPRequestToPortableDataReaderInterface
	{
		/// <summary>
		/// A single instance lives as long as this handler, so values set by one request, such as
		/// ids, the store code or the endpoint, remain in place for later uploads and status reads.
		/// </summary>
		PortableDataReaderInterface _portableDataReaderInterface;

		public HTTPRequestToPortableDataReaderInterface()
		{
			_portableDataReaderInterface = new PortableDataReaderInterface();
		}

		public string loadResponseData(string function, HttpListenerRequest requestListener)
		{
			// Names are matched exactly and case-sensitively; any other name, including null,
			// throws instead of returning an error string.
			switch(function)
			{
				case "DebugMessage":
					return DebugMessage();
				case "SetFileUploadServiceEndpointAddress":
				return SetFileUploadServiceEndpointAddress(requestListener);
				case "SetBrabenixUserId":
				return SetBrabenixUserId(requestListener);
				case "SetParentId":
				return SetParentId(requestListener);
				case "SetOrganizationId":
				return SetOrganizationId(requestListener);
				case "SetPhysicalInventoryTypeKey":
				return SetPhysicalInventoryTypeKey(requestListener);
				case "PopulateDeviceList":
					return PopulateDeviceList();
				case "PortableDataReaderList":
					return loadPortableDataReaderList();
				case "GetPortableReaderFile":
					return GetPortableReaderFile(requestListener);
				case "UploadExistingFile":
					return uploadExistingFile(requestListener);
				case "GetListOfUPCs":
					return getListOfUPCs();
				case "ValidateStoreCode":
					return validateStoreCode(requestListener);
				case "StatusCode":
					return StatusCode();
				case "Status":
					return Status();
				case "FilePath":
					return FilePath();
				case "SetStoreCode":
					return SetStoreCode(requestListener);
				case "GetFilePathFromUser":
					return GetFilePathFromUser();
				case "IsGettingFile":
					return IsGettingFile();
				case "CanExecute":
					return CanExecute();
				default:
					throw new Exception("Error Invalid function call sent to the PortableDataReaderInterface class. Function: " + function);
			}
		}

		//methods

		//gets and sets

		private string DebugMessage()
		{
			try
			{
				return _portableDataReaderInterface.DebugMessage;
			}catch(Exception e){
				// Handlers here wrap failures in a new Exception whose message embeds the
				// original's full ToString text, so the inner type and stack reach the caller as
				// text rather than as InnerException.
				throw new Exception("Error in PortableDataReaderInterface: getting the value of DebugMessage: " + e.ToString());
			}
		}

		private string SetBrabenixUserId(HttpListenerRequest requestListener)
		{
			try
			{
				string parsedString;
				var stream = requestListener.InputStream;
				var encoding = requestListener.ContentEncoding;
				parsedString = new System.IO.StreamReader(stream, encoding).ReadLine();
				// The first body line must carry an 11-character prefix before the GUID text. The
				// Guid constructor throws FormatException for anything not in a GUID format.
				parsedString = parsedString.Substring(11);
				Guid parsedGuid = new Guid(parsedString);
			
				_portableDataReaderInterface.BrabenixUserId = parsedGuid;
				return "Success!";
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: setting the BrabenixUserId: " + e.ToString());
			}
		}

		private string SetParentId(HttpListenerRequest requestListener)
		{
			try
			{
				string parsedString;
				var stream = requestListener.InputStream;
				var encoding = requestListener.ContentEncoding;
				parsedString = new System.IO.StreamReader(stream, encoding).ReadLine();
				parsedString = parsedString.Substring(9);

				// An empty remainder, meaning a line made of only the 9-character prefix, clears
				// ParentId to null instead of failing in the Guid constructor.
				if(parsedString != ""){
					Guid parsedGuid = new Guid(parsedString);
					_portableDataReaderInterface.ParentId = parsedGuid;
				}
				else
				{
					_portableDataReaderInterface.ParentId = null;
				}
			
				return "Success!";
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: setting the BrabenixUserId: " + e.ToString());
			}
		}

		private string SetPhysicalInventoryTypeKey(HttpListenerRequest requestListener)
		{
			try
			{
				string parsedString;
				var stream = requestListener.InputStream;
				var encoding = requestListener.ContentEncoding;
				parsedString = new System.IO.StreamReader(stream, encoding).ReadLine();
				parsedString = parsedString.Substring(25);

				// byte.Parse limits the key to 0 through 255: "300" throws OverflowException and
				// non-digits throw FormatException.
				_portableDataReaderInterface.PhysicalInventoryTypeKey = byte.Parse(parsedString);
			
				return "Success!";
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: setting the PhysicalInventoryTypeKey: " + e.ToString());
			}
		}

		private string SetOrganizationId(HttpListenerRequest requestListener)
		{
			try
			{
				string parsedString;
				var stream = requestListener.InputStream;
				var encoding = requestListener.ContentEncoding;
				parsedString = new System.IO.StreamReader(stream, encoding).ReadLine();
				parsedString = parsedString.Substring(15);
				Guid parsedGuid = new Guid(parsedString);
			
				_portableDataReaderInterface.OrganizationId = parsedGuid;
				return "Success!";
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: setting the OrganizationId: " + e.ToString());
			}
		}

		private string SetFileUploadServiceEndpointAddress(HttpListenerRequest requestListener)
		{
			try
			{
				string parsedString;
				var stream = requestListener.InputStream;
				var encoding = requestListener.ContentEncoding;
				parsedString = new System.IO.StreamReader(stream, encoding).ReadLine();
				// The text after a 33-character prefix is stored as-is, with no check that it is a
				// valid address.
				parsedString = parsedString.Substring(33);
				_portableDataReaderInterface.FileUploadServiceEndpointAddress = parsedString;
				return "Success!";
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: setting the fileUploadServiceEndpointAddress: " + e.ToString());
			}
		}

		private string PopulateDeviceList()
		{
			// TrimEnd removes every trailing semicolon, so "A;B;;" becomes "A;B", while the
			// separators between entries stay.
			return _portableDataReaderInterface.PopulateDeviceList().TrimEnd(';');
		}

		private string loadPortableDataReaderList()
		{
			// Returns the same device list as PopulateDeviceList, but passed through
			// prepareForHtmlAndJavascript instead of having trailing semicolons trimmed.
			return _portableDataReaderInterface.PopulateDeviceList().prepareForHtmlAndJavascript();
		}

		//actions

		private string GetPortableReaderFile(HttpListenerRequest requestListener)
		{
			try
			{
				// A missing body makes this method throw. An already open dialog instead returns
				// an error string as a normal response, so a caller can tell a busy state from a
				// failure.
				if(requestListener.HasEntityBody)
				{
					//make sure the dialog isn't already open
					if(!_portableDataReaderInterface.IsGettingFile)
					{
						//gets the input stream
						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						//parses the input
						string comPort, readerType, parentId, brabenixUserId, login;

						// Five lines are read in fixed order, with prefixes of 8, 11, 9, 11 and 10
						// characters. A missing line makes ReadLine return null, and the following
						// Substring call throws.
						comPort = reader.ReadLine();
						comPort = comPort.Substring(8);

						readerType = reader.ReadLine();
						readerType = readerType.Substring(11);

						parentId = reader.ReadLine();
						parentId = parentId.Substring(9);

						brabenixUserId = reader.ReadLine();
						brabenixUserId = brabenixUserId.Substring(11);

						login = reader.ReadLine();
						login = login.Substring(10);

						// Both the stream and the reader are closed before the values are handed
						// on, so the request body is released before GetPortableReaderFile runs.
						stream.Close();
						reader.Close();

						// parentId and brabenixUserId go on as raw strings here, unlike the Set
						// handlers, which parse them into GUIDs first.
						_portableDataReaderInterface.GetPortableReaderFile(comPort, readerType, parentId, brabenixUserId, login);
					}
					else
					{
						return "Error in GetPortableReaderFile: Dialog already open";
					}
				}
				else
				{
					throw new Exception("The Request had no body. Can not save");
				}
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface : in PDR communication: " + e.ToString());
			}
			// Reached only when no exception was thrown. It reports that the call was handed to
			// the interface, whose progress is exposed through the Status, FilePath and
			// IsGettingFile handlers.
			return "Success!";
		}

		private string getListOfUPCs()
		{
			try{
				return _portableDataReaderInterface.GetListOfUPCs();
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: " + e.ToString());
			}
		}

		private string validateStoreCode(HttpListenerRequest requestListener)
		{
			try{
				if(requestListener.HasEntityBody)
				{
					string parsedString;
					var stream = requestListener.InputStream;
					var encoding = requestListener.ContentEncoding;
					var reader = new System.IO.StreamReader(stream, encoding);
					parsedString = reader.ReadLine();
					// Drops a 9-character prefix. bool.Parse accepts only "true" or "false" in any
					// letter case with surrounding whitespace, and anything else throws
					// FormatException.
					parsedString = parsedString.Substring(9);
					stream.Close();
					reader.Close();

					_portableDataReaderInterface.ValidateStoreCode = bool.Parse(parsedString);
				}
				else
				{
					throw new Exception("The Request had no body.");
				}
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: " + e.ToString());
			}
			return "Success!";
		}

		private string SetStoreCode(HttpListenerRequest requestListener)
		{
			try{
				if(requestListener.HasEntityBody)
				{
					//parses the stream to a string
					string parsedString;
					var stream = requestListener.InputStream;
					var encoding = requestListener.ContentEncoding;
					var reader = new System.IO.StreamReader(stream, encoding);
					parsedString = reader.ReadLine();
					// The text after a 10-character prefix is stored unvalidated, so a line
					// holding only the prefix sets an empty store code.
					parsedString = parsedString.Substring(10);
					stream.Close();
					reader.Close();
					//sets the store code
					_portableDataReaderInterface.StoreCode = parsedString;
				}
				else
				{
					throw new Exception("The Request had no body.");
				}
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: " + e.ToString());
			}
			return "Success!";
		}

		private string StatusCode()
		{
			try
			{
				return _portableDataReaderInterface.StatusCode.ToString();
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: " + e.ToString());
			}
		}

		private string Status()
		{
			try
			{
				// Maps three cases: a null status gives an empty reply, an empty status gives the
				// fixed text "Waiting for user input", and any other status passes through
				// unchanged.
				if(_portableDataReaderInterface.Status != null)
				{
					string rawStatus = _portableDataReaderInterface.Status;
					if(rawStatus == "")
					{
						return "Waiting for user input";
					}
					else
					{
						return rawStatus;
					}
				}
				else
				{
					return "";
				}
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: " + e.ToString());
			}
		}

		private string FilePath()
		{
			try
			{
				// A null path becomes an empty reply, so the response body is never null.
				if(_portableDataReaderInterface.FilePath != null)
				{
					return _portableDataReaderInterface.FilePath;
				}
				else
				{
					return "";
				}
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: " + e.ToString());
			}
		}

		private string GetFilePathFromUser()
		{
			try{
				//make sure the dialog isn't already open
				if(!_portableDataReaderInterface.IsGettingFile)
				{
					_portableDataReaderInterface.GetFilePathFromUser();
				}
				else
				{
					return "Error in GetFilePathFromUser: Dialog already open";
				}
			}catch(Exception e){
				throw new Exception("Error in PortableDataReader Interface: " + e.ToString());
			}
			return "Success!";
		}

		private string IsGettingFile()
		{
			try{
				// IsGettingFile is converted with bool.ToString, so the reply is "True" or "False"
				// with a capital first letter.
				return _portableDataReaderInterface.IsGettingFile.ToString();
			}catch(Exception e){
				throw new Exception("Error in PortableDataReader Interface: " + e.ToString());
			}
		}

		private string uploadExistingFile(HttpListenerRequest requestListener)
		{
			try{
				if(requestListener.HasEntityBody)
				{
					//reads in the 5 variables from the stream using a reader
					string filePath, parentId, brabenixUserId, login, storeCode;
					var stream = requestListener.InputStream;
					var encoding = requestListener.ContentEncoding;
					var reader = new System.IO.StreamReader(stream, encoding);

					// Five lines are read in fixed order, with prefixes of 9, 9, 11, 10 and 10
					// characters; all are passed on as raw strings, with no GUID parsing.
					filePath = reader.ReadLine();
					filePath = filePath.Substring(9);

					parentId = reader.ReadLine();
					parentId = parentId.Substring(9);

					brabenixUserId = reader.ReadLine();
					brabenixUserId = brabenixUserId.Substring(11);

					login = reader.ReadLine();
					login = login.Substring(10);

					storeCode = reader.ReadLine();
					storeCode = storeCode.Substring(10);

					stream.Close();
					reader.Close();

					_portableDataReaderInterface.UploadExistingFile(filePath,parentId,brabenixUserId,login,storeCode);

				}
				else
				{
					throw new Exception("The Request had no body. Can not save");
				}
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: Saving: " + e.ToString());
			}
			return "Success!";
		}

		private string CanExecute()
		{
			try
			{
				return _portableDataReaderInterface.CanExecute().ToString();
			}catch(Exception e){
				throw new Exception("Error in PortableDataReaderInterface: executing CanExecute: " + e.ToString());
			}
		}
	}
}
