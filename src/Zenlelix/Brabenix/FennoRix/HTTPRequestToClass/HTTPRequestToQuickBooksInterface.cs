/*
 * Turns HTTP requests into calls on one QuickBooksInterface instance and returns each result as a
 * string for the response body. loadResponseData picks a private handler by exact function name.
 * Handlers needing input read lines from the request body and cut a fixed-length prefix from each
 * before passing the value on. Because the instance lives as long as this handler, state set by
 * one request, such as the endpoint address or an opened connection, is seen by later requests on
 * the same handler. Failures are rethrown as plain Exceptions whose message carries the original
 * exception text.
 */
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Quickbooks;
using System;
using System.Net;
using System.IO;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
    //This class properly handles the http request sent to the FennoRix server and redirects it to the
    //appropriate method

    class HTTPRequestToQuickBooksInterface
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so every request through this object
        /// acts on the same QuickBooksInterface state.
        /// </summary>
        private QuickBooksInterface _quickBooksInterface;

        public HTTPRequestToQuickBooksInterface()
        {
            _quickBooksInterface = new QuickBooksInterface();
        }

        /// <summary>
        /// Returns the text to send back. An unknown function name throws instead of returning an
        /// error string, so the caller must handle the exception.
        /// </summary>
        public string loadResponseData(string function, HttpListenerRequest requestListener)
        {
            string response;

            switch (function)
            {
                // Both spellings route to the same handler, so requests using either one keep
                // working.
                case "GetDebugInformation":
				case "GetDebugInfomation":
                    response = getDebugInformation();
                    break;
                case "SetFinancialExportServiceEndpointAddress":
                    response = SetFinancialExportServiceEndpointAddress(requestListener);
                    break;
                case "CanExecute":
                    response = CanExecute();
                    break;
                case "CanLoadAssembly":
                    response = CanLoadAssembly();
                    break;
                case "OpenOnlineConnection":
                    response = OpenOnlineConnection();
                    break;
                case "OpenLocalConnection":
                    response = OpenLocalConnection(requestListener);
                    break;
                case "CloseConnection":
                    response = CloseConnection();
                    break;
                case "GetQuickBooksAccounts":
                    response = GetQuickBooksAccounts(requestListener);
                    break;
                case "GetQuickBooksVendors":
                    response = GetQuickBooksVendors();
                    break;
                case "GetQuickBooksClasses":
                    response = GetQuickBooksClasses();
                    break;
                case "GetQuickBooksFilename":
                    response = GetQuickBooksFilename();
                    break;
                case "GetFilePath":
                    response = GetFilePath();
                    break;
                case "ExportQuickBooksData":
                    response = ExportQuickBooksData(requestListener);
                    break;
                case "GetStatus":
                    response = GetStatus();
                    break;
                case "IsFinished":
                    response = IsFinished();
                    break;
                case "CancelExport":
                    response = CancelExport();
                    break;
                case "HasErrors":
                    response = HasErrors();
                    break;
                case "OrganizationName":
                    response = OrganizationName();
                    break;
                case "ContinuePastError":
                    response = ContinuePastError();
                    break;
                case "IsGettingFile":
                    response = IsGettingFile();
                    break;
                // String switch matching is ordinal and case-sensitive, so a name such as
                // "getstatus" lands here and throws.
                default:
                    throw new Exception("Error Invalid function call sent to the QuickBooksInterface class. Function: " + function);
            }

            return response;
        }

        /// <summary>
        /// Passes the value straight through. A failure is rewrapped with e.ToString() inside the
        /// new message text, not set as InnerException, and every handler below follows this
        /// pattern.
        /// </summary>
        private string getDebugInformation()
        {
            try
            {
                return _quickBooksInterface.getDebugInformation();
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: getting debug information " + e.ToString());
            }
        }

        /// <summary>
        /// Reads only the first body line and stores the value after its prefix on the shared
        /// instance, then answers "Success!".
        /// </summary>
        private string SetFinancialExportServiceEndpointAddress(HttpListenerRequest requestListener)
        {
            try
            {
                // The reader uses the request's declared content encoding, so non-ASCII characters
                // decode as the client sent them.
                var reader = new StreamReader(requestListener.InputStream, requestListener.ContentEncoding);
                var request = reader.ReadLine();

                // Cuts 38 characters; a line starting "financialExportServiceEndpointAddress=" is
                // exactly that long, leaving just the address. An empty body makes ReadLine return
                // null, and a shorter line also makes Substring throw; both are wrapped below.
                request = request.Substring(38);
                _quickBooksInterface.FinancialExportServiceEndpointAddress = request;
                return "Success!";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: setting financialExportServiceEndpointAddress: " + e.ToString());
            }
        }

        private string CanExecute()
        {
            try
            {
                // Concatenating with an empty string yields the result's ToString form, so a bool
                // comes back as "True" or "False".
                return _quickBooksInterface.CanExecute() + "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing CanExecute: " + e.ToString());
            }
        }

        private string CanLoadAssembly()
        {
            try
            {
                return _quickBooksInterface.CanLoadAssembly() + "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing CanLoadAssembly: " + e.ToString());
            }
        }

        /// <summary>
        /// Takes no body input; the result of OpenOnlineConnection is sent back in string form.
        /// </summary>
        private string OpenOnlineConnection()
        {
            try
            {
                return _quickBooksInterface.OpenOnlineConnection() + "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing OpenOnlineConnection: " + e.ToString());
            }
        }

        /// <summary>
        /// IsGettingFile is a bool, so the response is "True" or "False".
        /// </summary>
        private string IsGettingFile()
        {
            try
            {
                return _quickBooksInterface.IsGettingFile + "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface Interface: " + e.ToString());
            }
        }

        /// <summary>
        /// The first body line carries the single argument, and the result of OpenLocalConnection
        /// is returned in string form.
        /// </summary>
        private string OpenLocalConnection(HttpListenerRequest requestListener)
        {
            try
            {
                var reader = new StreamReader(requestListener.InputStream, requestListener.ContentEncoding);
                var request = reader.ReadLine();

                // Cuts nine characters, so a first line of "filename=Books.qbw" passes
                // "Books.qbw".
                request = request.Substring(9);
                return _quickBooksInterface.OpenLocalConnection(request) + "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing OpenLocalConnection: " + e.ToString());
            }
        }

        /// <summary>
        /// Answers the fixed "Success!" whenever CloseConnection returns without throwing.
        /// </summary>
        private string CloseConnection()
        {
            try
            {
                _quickBooksInterface.CloseConnection();
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing clear: " + e.ToString());
            }

            return "Success!";
        }

        /// <summary>
        /// Expects a first body line whose text after five characters parses as a byte: "type=3"
        /// gives 3.
        /// </summary>
        private string GetQuickBooksAccounts(HttpListenerRequest requestListener)
        {
            try
            {
                var reader = new StreamReader(requestListener.InputStream, requestListener.ContentEncoding);
                var request = reader.ReadLine();

                request = request.Substring(5);

                // Byte.Parse throws on text that is not a whole number from 0 to 255, such as
                // "type=300" or "type=x"; the exception is wrapped below.
                return _quickBooksInterface.GetQuickBooksAccounts(Byte.Parse(request));
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing GetQuickBooksAccounts: " + e.ToString());
            }
        }

        /// <summary>
        /// Returns the vendor string as is, with no null-to-empty step like GetStatus has.
        /// </summary>
        private string GetQuickBooksVendors()
        {
            try
            {
                return _quickBooksInterface.GetQuickBooksVendors();
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing GetQuickBooksVendors: " + e.ToString());
            }
        }

        private string GetQuickBooksClasses()
        {
            try
            {
                return _quickBooksInterface.GetQuickBooksClasses();
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing GetQuickBooksClasses: " + e.ToString());
            }
        }

        /// <summary>
        /// Asks for the filename only when no file request is already in progress. Otherwise it
        /// answers the lowercase "false", which differs from the "False" a bool gives, so callers
        /// must compare exactly.
        /// </summary>
        private string GetQuickBooksFilename()
        {
            try
            {
                if(!_quickBooksInterface.IsGettingFile)
                {
                    return _quickBooksInterface.GetQuickBooksFilename() + "";
                }

                return "false";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing GetQuickBooksFilename: " + e.ToString());
            }
        }

        /// <summary>
        /// Null becomes the empty string. There is no try block here, so an exception from FilePath
        /// reaches the caller unwrapped.
        /// </summary>
        private string GetFilePath()
        {
            if(_quickBooksInterface.FilePath != null)
            {
                return _quickBooksInterface.FilePath;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads five body lines in fixed order, each with its own prefix length. The lengths 10,
        /// 16, 18, 11 and 11 match "filenames=", "organizationIds=", "organizationNames=",
        /// "modifiedBy=" and "reExportId=".
        /// </summary>
        private string ExportQuickBooksData(HttpListenerRequest requestListener)
        {
            try
            {
                var reader = new StreamReader(requestListener.InputStream, requestListener.ContentEncoding);

                // Line order matters: if the lines were swapped, each would be cut at the wrong
                // length. A body with fewer than five lines makes ReadLine return null, and the
                // following Substring throws.
                string filenames = reader.ReadLine();
                filenames = filenames.Substring(10);

                string organizationIds = reader.ReadLine();
                organizationIds = organizationIds.Substring(16);

                string organizationNames = reader.ReadLine();
                organizationNames = organizationNames.Substring(18);

                string modifiedBy = reader.ReadLine();
                modifiedBy = modifiedBy.Substring(11);

                string reExportIdString = reader.ReadLine();
                reExportIdString = reExportIdString.Substring(11);

                // All five values are passed on as raw strings; nothing is parsed or split here.
                _quickBooksInterface.ExportQuickBooksData(filenames, organizationIds, organizationNames, modifiedBy, reExportIdString);
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing ExportQuickBooksData: " + e.ToString());
            }

            // "Success!" only means ExportQuickBooksData returned without throwing.
            return "Success!";
        }

        /// <summary>
        /// A null status is sent as an empty string. The returned value comes from a second call to
        /// getStatus.
        /// </summary>
        private string GetStatus()
        {
            try
            {
                if(_quickBooksInterface.getStatus() != null)
                {
                    return _quickBooksInterface.getStatus();
                }

                return "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing getStatus: " + e.ToString());
            }
        }

        /// <summary>
        /// Sends IsFinished in its string form.
        /// </summary>
        private string IsFinished()
        {
            try
            {
                return _quickBooksInterface.IsFinished + "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing IsFinished: " + e.ToString());
            }
        }

        /// <summary>
        /// Answers "Success!" whenever CancelExport returns without throwing.
        /// </summary>
        private string CancelExport()
        {
            try
            {
                _quickBooksInterface.CancelExport();
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing CancelExport: " + e.ToString());
            }

            return "Success!";
        }

        /// <summary>
        /// Sends HasErrors in its string form.
        /// </summary>
        private string HasErrors()
        {
            try
            {
                return _quickBooksInterface.HasErrors + "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing HasErrors: " + e.ToString());
            }
        }

        /// <summary>
        /// A null name is sent as an empty string, so the response does not tell a missing name
        /// from an empty one.
        /// </summary>
        private string OrganizationName()
        {
            try
            {
                if(_quickBooksInterface.OrganizationName != null)
                {
                    return _quickBooksInterface.OrganizationName;
                }

                return "";
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing OrganizationName: " + e.ToString());
            }
        }

        /// <summary>
        /// The answer is the fixed "Success!" and carries no result from ContinuePastError.
        /// </summary>
        private string ContinuePastError()
        {
            try
            {
                _quickBooksInterface.ContinuePastError();
            }
            catch(Exception e)
            {
                throw new Exception("Error in QuickBooksInterface: executing ContinuePastError: " + e.ToString());
            }

            return "Success!";
        }
    }
}
