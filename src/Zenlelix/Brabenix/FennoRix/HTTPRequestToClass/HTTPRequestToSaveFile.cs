/*
 * Turns HTTP requests into operations on one SaveFile object and returns strings for the response
 * body. The object is kept across requests, so a client can send SetFilename and SetData
 * separately and then Save. Alternatively, it can send both values in one SaveFile request that
 * also checks the outcome. Body values come from the first one or two lines after a fixed prefix
 * is cut, and failures are rethrown with the original exception text in the message.
 */
using Zenlelix.Brabenix.FennoRix.ComputerAccess.DiskReadAndWrite;
using System;
using System.IO;
using System.Windows.Forms;
using System.Net;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
    //This class properly handles the http request sent to the FennoRix server and redirects it to the
    //appropriate method
    class HTTPRequestToSaveFile
    {
        /// <summary>
        /// Holds the filename and data between requests; a later SetFilename or SetData overwrites
        /// the earlier value.
        /// </summary>
        private SaveFile _saveFile;

        public HTTPRequestToSaveFile()
        {
            _saveFile = new SaveFile();
        }

        /// <summary>
        /// Unknown names throw, and matching is exact and case-sensitive.
        /// </summary>
        public string loadResponseData(string function, HttpListenerRequest requestListener)
        {
            string response;

            switch (function)
            {
                case "DebugMessage":
                    response = DebugMessage();
                    break;
                case "SetFilename":
                    response = SetFilename(requestListener);
                    break;
                case "SetData":
                    response = SetData(requestListener);
                    break;
                case "Status":
                    response = Status();
                    break;
                case "Save":
                    response = Save();
                    break;
                case "SaveFile":
                    response = SaveFile(requestListener);
                    break;
                case "CanExecute":
                    response = CanExecute();
                    break;
                default:
                    throw new Exception("Error: Invalid function call sent to the PrinterList class. Function: " + function);
            }

            return response;
        }

        private string DebugMessage()
        {
            try
            {
                return _saveFile.DebugMessage;
            }
            catch (Exception e)
            {
                throw new Exception("Error in SaveFile: getting the value of DebugMessage: " + e.ToString());
            }
        }

        private string SetFilename(HttpListenerRequest requestListener)
        {
            try
            {
                // A request with no body is refused before any reading, so the stored filename
                // stays as it was.
                if (requestListener.HasEntityBody)
                {
                    var reader = new StreamReader(requestListener.InputStream, requestListener.ContentEncoding);
                    string request = reader.ReadLine();

                    // Cuts nine characters, so "filename=report.txt" stores "report.txt".
                    request = request.Substring(9);

                    // Only the first line was read; the stream is closed before the value is
                    // stored, so any further lines are ignored.
                    requestListener.InputStream.Close();
                    reader.Close();

                    _saveFile.Filename = request;
                }
                else
                {
                    throw new Exception("The Request had no body. Can not save");
                }

                return "Success!";
            }
            catch (Exception e)
            {
                throw new Exception("Error in SaveFile: setting Filename: " + e.ToString());
            }
        }

        private string SetData(HttpListenerRequest requestListener)
        {
            try
            {
                if (requestListener.HasEntityBody)
                {
                    var reader = new StreamReader(requestListener.InputStream, requestListener.ContentEncoding);
                    string request = reader.ReadLine();

                    // Cuts five characters, so "data=abc" stores "abc". Data containing a line
                    // break keeps only its first line.
                    request = request.Substring(5);

                    requestListener.InputStream.Close();
                    reader.Close();

                    _saveFile.Data = request;
                }
                else
                {
                    throw new Exception("The Request had no body. Can not save");
                }


                return "Success!";
            }
            catch (Exception e)
            {
                throw new Exception("Error in SaveFile: setting Data: " + e.ToString());
            }
        }

        private string Status()
        {
            try
            {
                return _saveFile.Status;
            }
            catch (Exception e)
            {
                throw new Exception("Error in SaveFile: getting the value of Status: " + e.ToString());
            }
        }

        /// <summary>
        /// Answers "Success!" whenever Save does not throw, without looking at Status; callers read
        /// Status separately to learn the outcome.
        /// </summary>
        private string Save()
        {
            try
            {
                _saveFile.Save();
            }
            catch (Exception e)
            {
                throw new Exception("Error in SaveFile: " + e.ToString());
            }

            return "Success!";
        }

        /// <summary>
        /// Sets both values and saves in one request. Any Status other than exactly "Saved
        /// Successfully" is then treated as a failure.
        /// </summary>
        private string SaveFile(HttpListenerRequest requestListener)
        {
            try
            {
                if (requestListener.HasEntityBody)
                {
                    var reader = new StreamReader(requestListener.InputStream, requestListener.ContentEncoding);
                    // The filename must be the first line and the data the second, so the data is
                    // limited to that one line.
                    string filename = reader.ReadLine();
                    string data = reader.ReadLine();

                    filename = filename.Substring(9);
                    data = data.Substring(5);
                    requestListener.InputStream.Close();
                    reader.Close();

                    _saveFile.Filename = filename;
                    _saveFile.Data = data;

                    _saveFile.Save();

                    // The comparison is exact and case-sensitive: a status differing only in case
                    // or spacing still throws, with the status text as its message.
                    if (_saveFile.Status != "Saved Successfully")
                    {
                        throw new Exception(_saveFile.Status);
                    }
                }
                else
                {
                    throw new Exception("The Request had no body. Can not save");
                }
            }
            catch (Exception e)
            {
                // The no-body and bad-status exceptions thrown inside the try are wrapped here
                // too. A missing body, for example, yields "Error in SaveFile: Saving:
                // System.Exception: The Request had no body. Can not save" followed by stack text.
                throw new Exception("Error in SaveFile: Saving: " + e.ToString());
            }

            return "Success!";
        }

        /// <summary>
        /// Sends the result of SaveFile.CanExecute in string form.
        /// </summary>
        private string CanExecute()
        {
            try
            {
                return _saveFile.CanExecute() + "";
            }
            catch (Exception e)
            {
                throw new Exception("Error in SaveFile: executing CanExecute: " + e.ToString());
            }
        }
    }
}
