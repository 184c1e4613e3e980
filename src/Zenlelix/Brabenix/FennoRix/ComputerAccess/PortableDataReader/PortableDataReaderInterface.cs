/*
 * Pulls an inventory file from a handheld reader into a local file and reports progress through
 * Status and StatusCode, which callers poll while the work runs on other threads.
 * GetPortableReaderFile stores the caller's settings and shows a save dialog on an STA thread.
 * Choosing a file runs either the serial path (openPort, then for the Metrologic type
 * initMetrologic, which probes the baud rate) or, for the DataLogic type, a RAPI copy from the
 * device. Serial chunks arrive in sp_DataReceived, pass through getStoreCode and
 * formatReaderOutput into the output FileStream, and are acknowledged to the reader. A one-shot
 * timer, the shared SerialPort and flags such as _doWrite and _CloseStream link these steps, so
 * openPort resets them before each read.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Management;
using System.Windows;
using System.IO.Ports;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using OpenNETCF.Desktop.Communication;
using Microsoft.Win32;
using Zenlelix.Brabenix.FennoRix.Extensions;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.PortableDataReader
{
    public class PortableDataReaderInterface: BaseAccess
    {
        /// <summary>
        /// Callers see these only as ints through StatusCode: 0 Working, 1 Error, 2
        /// StoreCodeDoesNotMatch, 3 FileSaved. Reordering the members changes the numbers callers
        /// receive.
        /// </summary>
        private enum StatusCodes
        {
            Working = 0, Error, StoreCodeDoesNotMatch, FileSaved
        }

        private OpenFileDialog _openFileDialog;
        private SaveFileDialog _saveFileDialog;

        /// <summary>
        /// Output file for serial reads. openPort creates it, processData writes to it, and it is
        /// closed on an end marker, on a store code mismatch, on timeout or by findBaudRate before
        /// it reopens the port.
        /// </summary>
        FileStream fout;
        /// <summary>
        /// _previousIsTab carries over between DataReceived chunks, so a run of spaces split across
        /// two chunks still becomes one tab. _doWrite holds back non-Percon data until
        /// initMetrologic finishes. _dataReceived is set by the handler and polled by findBaudRate.
        /// _CloseStream marks the final chunk.
        /// </summary>
        bool _CloseStream, _previousIsTab, _isGettingFile, _doWrite, _dataReceived;
        private Guid _OrganizationId, _brabenixUserId;
        private string _brabenixLogin;
        private Guid? _parentId;
        private string _storeCode;
        private string _readerStoreCode;
        private bool _validateStoreCode;
        private string _filePath;
        private string _comPort;
        private string _readerType;
        private string _endPointAddress;
        private string _status;
        private int _statusCode;
        /// <summary>
        /// Set when the digits after '!' reach the end of a chunk, so the next chunk continues the
        /// reader's store code.
        /// </summary>
        private bool _nextIsStoreCode;
        private byte _physicalInventoryTypeKey;
        const char _carriageReturn = (char)13;
        const char _space = (char)32;
        const char _tab = (char)9;
        const char _null = (char)0;
        /// <summary>
        /// Set to 0x0F in openPort and written by findBaudRate as a probe. While probing, any reply
        /// that contains this character counts as an answer.
        /// </summary>
        private char _si;
        private SerialPort _sp;
        /// <summary>
        /// One-shot timeout created by openPort for every reader type except PerconPT2000. It is
        /// cleared by the first processed data, by errors and before a reopen.
        /// </summary>
        System.Threading.Timer _timer;
        /// <summary>
        /// True only inside findBaudRate, so that sp_DataReceived just records replies and does not
        /// write probe traffic to the file.
        /// </summary>
        private bool _probing;
        /// <summary>
        /// Stays null when the ActiveSync check fails in the constructor. initReadDataLogic checks
        /// again and creates it then.
        /// </summary>
        private RAPI rApi;
        public bool IsGettingFile
        {
            get { return _isGettingFile; }
        }
        public string FilePath
        {
            get { return _filePath; }
        }
        public Guid OrganizationId
        {
            get { return _OrganizationId; }
            set { _OrganizationId = value; }
        }
        public Guid BrabenixUserId
        {
            get { return _brabenixUserId; }
            set { _brabenixUserId = value; }
        }
        public string BrabenixLogin
        {
            get { return _brabenixLogin; }
            set { _brabenixLogin = value; }
        }
        public Guid? ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }
        public byte PhysicalInventoryTypeKey
        {
            get { return _physicalInventoryTypeKey; }
            set { _physicalInventoryTypeKey = value; }
        }
        public string Status
        {
            get { return _status; }
        }
        public int StatusCode
        {
            get { return _statusCode; }
        }
        public string StoreCode
        {
            get { return _storeCode; }
            set { _storeCode = value; }
        }
        public string ReaderStoreCode
        {
            get { return _readerStoreCode; }
            set { _readerStoreCode = value; }
        }
        public bool ValidateStoreCode
        {
            get { return _validateStoreCode; }
            set { _validateStoreCode = value; }
        }
        /// <summary>
        /// Returns the port name for a device whose PnP name contains "COM", or an empty string if
        /// none matches. The port is the one named in brackets at the end of the device's name, e.g.
        /// "COM3" for "USB Serial Port (COM3)".
        /// </summary>
        public string getComPort(string deviceName)
        {
            string returnValue = string.Empty;
            bool isCorrect = false;
            // Every device name containing "COM" is compared after removeSemiColon, the same form
            // PopulateDeviceList returns, so deviceName is expected to be one of that list's
            // entries.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("", "Select Name, Status, Description from Win32_PnPEntity");
            foreach (ManagementObject pnpEntity in searcher.Get())
            {
                string name = string.Empty;
                try
                {
                    // ToString throws when Name is null. The empty catch then leaves name empty,
                    // and the entity is skipped.
                    name = pnpEntity.GetPropertyValue("Name").ToString();
                }
                catch
                {
                }
                if (!string.IsNullOrEmpty(name) && name.Contains("COM"))
                {
                    if (name.removeSemiColon() == deviceName)
                    {
                        isCorrect = true;
                        break;
                    }
                }
            }
            if (isCorrect)
            {
                // This runs only after a match, and takes the port from the caller's string. When
                // "(COMn)" is not at the very end, Groups[1].Value is an empty string.
                returnValue = Regex.Match(deviceName, @"\((COM\d+)\)$").Groups[1].Value;
            }
            return returnValue;
        }
        public string PopulateDeviceList()
        {
            // Builds one string with each entry followed by ';', for example "A (COM1);B (COM3);".
            // A caller splitting on ';' gets a trailing empty element.
            string deviceList = string.Empty;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("", "Select Name, Status, Description from Win32_PnPEntity");
            try
            {
                foreach (ManagementObject pnpEntity in searcher.Get())
                {
                    string name = string.Empty;
                    try
                    {
                        // Unlike getComPort, the cast gives null for a missing Name instead of
                        // throwing, and the empty check then skips the entity.
                        name = pnpEntity.GetPropertyValue("Name") as string;
                    }
                    catch
                    {
                    }
                    if (!string.IsNullOrEmpty(name) && name.Contains("COM"))
                    {
                        deviceList += name.removeSemiColon() + ";";
                    }
                }

                return deviceList;
            }
            catch (Exception e)
            {
                // A WMI failure is rethrown with the current DebugMessage as its message and the
                // original exception as its inner exception.
                throw new Exception(DebugMessage, e);
            }
        }
        public override string DebugMessage
        {
            get
            {
                return base.DebugMessage;
            }
            set
            {
                base.DebugMessage = value;
            }
        }
        public void GetFilePathFromUser()
        {
            // The flag is set and the path cleared before the thread starts, so a caller polling
            // IsGettingFile sees the request as busy straight away. WinForms dialogs need the STA
            // thread that is set up below.
            _isGettingFile = true;
            _filePath = "";
            Thread _newThread = new Thread(BeginGetFilePath);
            _newThread.SetApartmentState(ApartmentState.STA);
            _newThread.Start();
        }
        public void BeginGetFilePath()
        {
            // On OK, openFileDialog_FileOk has already stored the path and cleared the flag during
            // ShowDialog, so only the cancel case is handled here.
            if (_openFileDialog.ShowDialog(ProcessManipulation.GetForemostIEWindow()) != DialogResult.OK)
            {
                _isGettingFile = false;
                _filePath = "";
            }
        }
        public string GetListOfUPCs()
        {
            // Skips the first line as a header and returns the text before the first tab on each
            // later line, joined by commas. For example, "HDR", "123\t01", "456\t01" gives
            // "123,456". _filePath must already be set by a dialog or by UploadExistingFile.
            StringBuilder upcs = new StringBuilder();
            bool headerData = false;
            using (StreamReader sr = new StreamReader(_filePath))
            {
                while (sr.Peek() >= 0)
                {
                    // The builder is still empty on the header pass and on the first data line, so
                    // no leading comma is written.
                    if (upcs.Length != 0)
                    {
                        upcs.Append(",");
                    }
                    if (!headerData)
                    {
                        sr.ReadLine();
                        headerData = true;
                        continue;
                    }
                    upcs.Append(sr.ReadLine().Split(new char[] { '\t' })[0]);
                }
            }
            return upcs.ToString();
        }
        public string FileUploadServiceEndpointAddress
        {
            get { return _endPointAddress; }
            set { _endPointAddress = value; }
        }
        private bool CheckForWindowsCe()
        {
            // Returns true only when the registry key exists and holds a BuildNumber value. Any
            // exception, including one on registry access, falls through to false.
            try {
                Logger.Info("Checking if the user has ActiveSync/ Windows CE");
                RegistryKey activeSyncLocation = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows CE Services");
                if (activeSyncLocation == null) {
                    Logger.Info("The user does not have ActiveSync/ Windows CE installed & can not use a Datalogic");
                    return false;
                }
                else if (activeSyncLocation.GetValue("BuildNumber") != null) {
                    Logger.Info("ActiveSync/ Windows CE install found");
                    return true;
                }
            }
            catch { }
            Logger.Info("The user does not have ActiveSync/ Windows CE installed & can not use a Datalogic");
            return false;
        }
        /// <summary>Initializes variables and checks for ActiveSync</summary>
        public PortableDataReaderInterface()
        {
            // The exception thrown on a failed check is caught at once, which leaves rApi null
            // without stopping construction. The dialogs below are set up either way.
            try {
                if (!CheckForWindowsCe())
                    throw new Exception("Assembly Not Found");
                rApi = new RAPI();
            } catch {}

            _openFileDialog = new OpenFileDialog();
            _openFileDialog.Filter = "(*.pdr)|*.pdr|All files (*.*)|*.*";
            // The FileOk handlers are where chosen paths are taken. saveFileDialog_FileOk also
            // starts the read itself.
            _openFileDialog.FileOk += openFileDialog_FileOk;

            _saveFileDialog = new SaveFileDialog();
            _saveFileDialog.DefaultExt = "pdr";
            _saveFileDialog.Filter = "(*.pdr)|*.pdr|All files (*.*)|*.*";
            _saveFileDialog.FileOk += saveFileDialog_FileOk;

            _isGettingFile = false;
        }

        /// <summary>Opens file for writing and readies the com port for reading</summary>
        /// <returns>true if successful</returns>
        private bool openPort()
        {
            // Separates file errors from port errors in the IOException handler: an IOException
            // raised before the file exists comes from the file.
            bool fileOpened = false;
            try
            {
                // Every per-read flag and the reader store code are reset here, because one
                // instance serves repeated reads.
                _si = Convert.ToChar(0x0F);
                _previousIsTab = false;
                _CloseStream = false;
                _dataReceived = false;
                _readerStoreCode = string.Empty;
                _doWrite = false;
                _nextIsStoreCode = false;
                ReaderStoreCode = string.Empty;
                // FileMode.Create truncates an existing file of the same name.
                fout = new FileStream(_filePath, FileMode.Create, FileAccess.Write);
                fileOpened = true;

                // PerconPT2000 always uses 9600 baud. Every other type opens at 115200, and for
                // Metrologic findBaudRate then probes lower rates.
                int baudRate = 115200;
                if (_readerType == "PerconPT2000")
                {
                    baudRate = 9600;
                    _status = "Waiting for File...";
                }
                else
                    _timer = new System.Threading.Timer(new TimerCallback(timer_Tick), null, 12000, Timeout.Infinite);

                // This check comes after the file is created, so an invalid port leaves an empty
                // output file behind.
                if (_comPort == null)
                {
                    fout.Close();
                    _status = "Invalid Com Port";
                    _statusCode = (int)StatusCodes.Error;
                    return false;
                }

                _sp = new SerialPort(_comPort, baudRate, Parity.None, 8, StopBits.One);
                // The handler is attached before Open, so data arriving right after the port opens
                // reaches it.
                _sp.DataReceived += new SerialDataReceivedEventHandler(this.sp_DataReceived);
                _sp.Handshake = System.IO.Ports.Handshake.None;
                _sp.Open();
                _sp.RtsEnable = true;
                _sp.DtrEnable = true;
            }
            catch (System.IO.IOException io)
            {
                // A port error is reported as a status. An IOException before the output file is
                // open is the file's, and is rethrown.
                if (io.Message.Contains("The port") && io.Message.Contains("does not exist"))
                {
                    _status = "Invalid Com Port";
                }
                else if (fileOpened)
                {
                    _status = "Unable to connect to specified COM port. If Problem persists, close your browser and try again.";
                }
                else
                {
                    _status = "That File is currently in use. Please try another file name.";
                    throw io;
                }
                if (_sp.IsOpen)
                {
                    _sp.Close();
                }
                fout.Close();
                _statusCode = (int)StatusCodes.Error;
                // Disabling the timer keeps a later timeout from overwriting this error status.
                disableTimer();
                return false;
            }
            catch (Exception)
            {
                if (_sp != null && _sp.IsOpen)
                {
                    _sp.Close();
                }
                if (fout != null)
                    fout.Close();
                _status = "Unable to connect to specified COM port. If Problem persists, close your browser and try again.";
                _statusCode = (int)StatusCodes.Error;
                disableTimer();
                return false;
            }
            return true;
        }

        /// <summary>Event handler File has been Received from device</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sp_DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the SerialPort's event thread. ReadExisting returns whatever is buffered, so
            // one record can be split across several calls.
            string receivedData = _sp.ReadExisting();
            // During a probe, only the fact that a reply arrived is recorded, and nothing is
            // written to the file.
            if (_probing && receivedData.Contains(_si))
            {
                _dataReceived = true;
                return;
            }
            _dataReceived = true;
            // Metrologic data is dropped until initMetrologic sets _doWrite, while Percon data is
            // processed from the first chunk. The first processed chunk cancels the timeout.
            if (_doWrite || _readerType == "PerconPT2000")
            {
                disableTimer();
                processData(receivedData);
            }
            // _CloseStream is set by processData when the reader's end marker arrives, which
            // completes the read.
            if (_CloseStream)
            {
                _status = "File Saved to Local Disk";
                _statusCode = (int)StatusCodes.FileSaved;
                _sp.Close();
            }
        }

        /// <summary>Gets the StoreCode from the File</summary>
        /// <param name="receivedData">Current File Contents</param>
        private bool getStoreCode(string receivedData)
        {
            // With validation on, the digits after '!' are gathered into ReaderStoreCode. For
            // example, "!0012\r" collects "0012", stops at '\r', strips it to "12" and compares
            // that with StoreCode, which initRead stripped the same way. When validation is off,
            // this always returns true.
            if (receivedData.Contains('!') || _nextIsStoreCode)
            {
                if (ValidateStoreCode)
                {
                    // On a continuation chunk with no '!', IndexOf returns -1, so the substring
                    // starts at 0 and the digits keep adding to ReaderStoreCode.
                    int spot = receivedData.IndexOf('!');
                    receivedData = receivedData.Substring(spot + 1);
                    bool isNumbers = true;
                    //Loop through the recieved data
                    for (int i = 0; i < receivedData.Length; i++)
                    {
                        char c = receivedData[i];
                        if (Char.IsDigit(c))
                            ReaderStoreCode += c.ToString();
                        else
                        {
                            isNumbers = false;
                            break;
                        }
                    }
                    if (isNumbers)
                        _nextIsStoreCode = true;
                    else
                    {
                        _nextIsStoreCode = false;
                        while (ReaderStoreCode.StartsWith("0") && ReaderStoreCode.Length > 1)
                        {
                            ReaderStoreCode = ReaderStoreCode.Substring(1);
                        }
                        StoreCode = StoreCode.Trim();
                        ReaderStoreCode = ReaderStoreCode.Trim();
                        // On a mismatch the file and port are closed and false is returned, so
                        // processData writes nothing from this chunk.
                        if (StoreCode != ReaderStoreCode)
                        {
                            fout.Close();
                            _sp.Close();
                            _status = "The reader's Store Code does not match the current Store's Code ("+StoreCode+")";
                            _statusCode = (int)StatusCodes.StoreCodeDoesNotMatch;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>Formats the file with proper white space and strips out unwanted characters</summary>
        /// <param name="receivedData">Current File Contents</param>
        private void processData(string receivedData)
        {
            try
            {
                _status = "Receiving File...";
                // Also stops when the port is already closed, for example after a timeout or a
                // mismatch in an earlier chunk.
                if (!getStoreCode(receivedData) || !_sp.IsOpen)
                    return;
                if (_readerType == "MetrologicSP5500")
                {
                    // "OVER" ends a Metrologic transfer. The reply is "DONE" plus a carriage
                    // return, the file is closed, and the chunk holding OVER is not written.
                    if (receivedData.Contains("OVER"))
                    {
                        _sp.Write("DONE" + _carriageReturn);
                        fout.Close();
                        _CloseStream = true;
                        return;
                    }
                }
                else if (_readerType == "PerconPT2000" && receivedData.Length > 0 && receivedData[receivedData.Length - 1] == '\'')
                    _CloseStream = true;

                string formattedInput = formatReaderOutput(receivedData);

                // CanWrite is false once the file is closed, so chunks after the end or a timeout
                // are dropped.
                if (fout.CanWrite)
                {
                    // The formatted text holds only digits, tabs and newlines, so ASCII encodes it
                    // without loss.
                    System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                    fout.Write(ascii.GetBytes(formattedInput), 0, ascii.GetByteCount(formattedInput));
                }
                if (_CloseStream)
                {
                    fout.Close();
                }
                // Each processed chunk is acknowledged: Percon gets the single byte 0x06, and
                // Metrologic gets "ACK" plus a carriage return.
                if (_readerType == "PerconPT2000")
                    _sp.Write(new char[] { Convert.ToChar(0x06) }, 0, 1);
                else if (_readerType == "MetrologicSP5500")
                    _sp.Write("ACK" + _carriageReturn);
            }
            catch (Exception e)
            {
                // The wrapped exception is thrown on the serial event thread that called
                // sp_DataReceived.
                throw new Exception("Serial Communication Error: " + e.ToString());
            }
        }
        /// <summary>Formats Output From the Reader</summary>
        /// <param name="originalData">Unformatted File Contents</param>
        /// <returns>eformatted File Contents</returns>
        private string formatReaderOutput(string originalData)
        {
            // Keeps digits, spaces and carriage returns and drops every other character. A
            // carriage return becomes Environment.NewLine, and a run of spaces becomes one tab.
            // For example, "0123  5\r" becomes "0123\t5" followed by a newline.
            string formattedString = string.Empty;
            for (int i = 0; i < originalData.Length; i++)
            {
                char c = originalData[i];
                if (Char.IsDigit(c) || c == _space || c == _carriageReturn)
                {
                    switch (c)
                    {
                        case _carriageReturn:
                            formattedString += Environment.NewLine;
                            break;
                        case _space:
                            // continue here moves on to the next character of the for loop. Only a
                            // digit clears _previousIsTab, so a space right after a line break
                            // that followed a tab is dropped as well.
                            if (_previousIsTab) continue;
                            formattedString += _tab.ToString();
                            _previousIsTab = true;
                            break;
                        default:
                            formattedString += c.ToString();
                            _previousIsTab = false;
                            break;
                    }
                }
            }
            return formattedString;
        }

        private void uploadFile()
        {


        }

        private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            // Runs on the dialog's thread inside ShowDialog, so the DataLogic copy, or the port
            // opening, happens before the dialog call returns.
            _isGettingFile = false;
            _filePath = _saveFileDialog.FileName;
            if (_readerType != "DataLogic")
                initRead(this, EventArgs.Empty);
            else
                initReadDataLogic(this, EventArgs.Empty);
            

        }

        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            _filePath = _openFileDialog.FileName;
            _isGettingFile = false;
        }



        public void initReadDataLogic(object sender, EventArgs e)
        {
            // The OS version is used only to choose which install message to show.
            string osVersion = ComputerDetails.GetOSVersion();
            // Tries the ActiveSync check again, in case the constructor left rApi null.
            if (rApi == null) {
                if (!CheckForWindowsCe()) {
                    if (osVersion.Contains("2000") || osVersion.Contains("XP"))
                        _status = "Please install Microsoft ActiveSync and try again.";
                    else
                        _status = "Please install Microsoft Windows CE and try again.";
                    _statusCode = (int)StatusCodes.Error;
                    return;
                }
                else
                    rApi = new RAPI();
            }
            try
            {

                if (!rApi.DevicePresent)
                {
                    _status = "Device could not be found. Please make sure the device is connected.";
                    _statusCode = (int)StatusCodes.Error;
                    return;
                }
                if (!rApi.Connected)
                {
                    try
                    {
                        // A failed connect is ignored here. The later device calls then fail and
                        // are turned into a status by the catch blocks.
                        rApi.Connect(false, 5);
                    }
                    catch
                    { 
                    
                    }
                   
                }
                string tempFileName = string.Empty;
                // The .pdr file on the device is preferred and copied directly. Without it, the
                // PAL csv is copied to a temp file and converted.
                if (rApi.DeviceFileExists(@"\backup\brabenix\data\ricsinv.pdr"))
                {
                    try
                    {
                        rApi.CopyFileFromDevice(this._filePath, @"\backup\brabenix\data\ricsinv.pdr", true);
                        if (ValidateStoreCode)
                        {
                            // On failure ValidateFile has already set the mismatch status, so the
                            // method returns without marking the file saved.
                            if (!ValidateFile(this.FilePath, this.StoreCode))
                                return;
                        }
                        _statusCode = (int)StatusCodes.FileSaved;
                        _status = "Finished";
                    }
                    catch (Exception ex)
                    {
                        _statusCode = (int)StatusCodes.Error;
                        // Device errors are mapped to user messages by matching text in the
                        // exception message. Any other message is shown as it is.
                        if (ex.Message.Contains("Arithmetic operation resulted in an overflow"))
                        {
                            _status = "The DataLogic device is in a bad state.  Please unplug it and restart it.  Thank you";
                        }
                        else if (ex.Message.Contains("Could not open remote file"))
                        {
                            _status = "We cannot find the file on the device.  Please make sure you have scanned data.";
                        }
                        else
                        {
                            _status = ex.Message;
                        }
                    }
                } 
                else //Using the PAL File
                {
                    
                    // The temp file sits beside the target with the same name and a .tmp
                    // extension, for example C:\x\inv.pdr becomes C:\x\inv.tmp.
                    tempFileName = Path.Combine(Path.GetDirectoryName(this._filePath),Path.GetFileNameWithoutExtension(_filePath) + ".tmp");
                    try
                    {
                        rApi.CopyFileFromDevice(tempFileName, @"\Backup\Pal\Data\OutFile\Pal.INV.csv", true);
                        if (createPDRFileFromPAL(tempFileName))
                        {
                            File.Delete(tempFileName);
                            _statusCode = (int)StatusCodes.FileSaved;
                            _status = "Finished";
                        }
                        else
                        {
                            // A failed conversion, such as a store code mismatch, removes the
                            // partly written .pdr so that no invalid file is left behind.
                            if(File.Exists(_filePath))
                                File.Delete(_filePath);
                        }
                    }
                    catch (RAPIException ex)
                    {
                        _statusCode = (int)StatusCodes.Error;
                        if (ex.Message.Contains("Arithmetic operation resulted in an overflow"))
                        {
                            _status = "The DataLogic device is in a bad state.  Please unplug it and restart it.  Thank you";
                        }
                        else if (ex.Message.Contains("Could not open remote file"))
                        {
                            _status = "We cannot find the file on the device.  Please make sure you have scanned data.";
                        }
                        else
                        {
                            _status = ex.Message;
                        }
                    }
                    finally
                    {
                        if (File.Exists(tempFileName))
                            File.Delete(tempFileName);
                    }
                }


            }
            catch (Exception ex)
            {
                _status = ex.Message;
                _statusCode = (int)StatusCodes.Error;
            }
        }
        /// <summary>
        /// After a completed conversion it is set back to true, so the skip covers exactly one
        /// later attempt: a second try after a mismatch succeeds.
        /// </summary>
        private bool _checkStoreCode = true; //Once the store code check has failed we do not need to check it again

        private bool createPDRFileFromPAL(string tempFileName)
        {
           
            // Reads until the first empty line or end of file, so lines after a blank line are
            // ignored.
            using (StreamReader sr = new StreamReader(tempFileName, Encoding.ASCII))
            {
                string dataLine = string.Empty;
                int lineCount = 0;
                using (StreamWriter sw = new StreamWriter(_filePath, false))
                {
                    while (!string.IsNullOrEmpty(dataLine = sr.ReadLine()))
                    {
                        //Splitting Lines with a Tab
                        string[] lineInformation = dataLine.Split(new char[] { '\t' });
                        // The first line gives the reader's store code from column 0 with quotes
                        // removed. The header then written is the current StoreCode, not the
                        // reader's.
                        if (lineCount == 0)
                        {
                            ReaderStoreCode = lineInformation[0].Replace("\"", string.Empty);
                            if (ReaderStoreCode != StoreCode && _checkStoreCode)
                            {
                                _checkStoreCode = false;
                                _status = "The reader's Store Code (" + ReaderStoreCode + ") does not match the current Store's Code (" + StoreCode + ")";
                                _statusCode = (int)StatusCodes.StoreCodeDoesNotMatch;
                                // Returning here disposes the writer first, so the caller can
                                // delete the partial file.
                                return false;
                            }
                            
                            sw.WriteLine(this.StoreCode);
                        }
                            // This runs for every line, including the first. For example,
                            // "\"12\"\t\"0123456\"" writes "0123456\t01". A line without a tab
                            // throws IndexOutOfRangeException.
                            sw.WriteLine(lineInformation[1].Replace("\"", string.Empty) + "\t01");
                        lineCount++;
                    }
                    _checkStoreCode = true;
                }
            }
            return true;
        }
        /// <summary>Initialies the Reader sets up the COM Port</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
       private void initRead(object sender, EventArgs e)
        {
            if (openPort())
            {
                // Leading zeros are stripped to match the reader code stripped in getStoreCode.
                // For example, "007" becomes "7", while "0" stays "0".
                while (StoreCode.StartsWith("0") && StoreCode.Length > 1)
                {
                    StoreCode = StoreCode.Substring(1);
                }
                if (_readerType == "MetrologicSP5500")
                {
                    // The Metrologic setup runs on its own thread because findBaudRate blocks for
                    // several seconds while it waits.
                    Thread newThread = new Thread(initMetrologic);
                    newThread.Start();
                }
            }
        }

        /// <summary>Cycles through baud rates to find one that works</summary>
        /// <returns></returns>
        private bool findBaudRate()
        {
            bool retVal = false;
            _probing = true;
            Thread.Sleep(200);
            // Tries each rate from fastest to slowest: it clears the input, drops RTS, sets the
            // rate, sends the probe character and waits 200 ms for sp_DataReceived to set
            // _dataReceived.
            foreach (int baudRate in new int[] { 115200, 57600, 38400, 19200, 9600 })
            {
                _sp.DiscardInBuffer();
                _sp.RtsEnable = false;
                // Joining the current thread with a timeout simply waits that many milliseconds.
                Thread.CurrentThread.Join(200);
                _sp.BaudRate = baudRate;
                _dataReceived = false;
                _sp.Write(_si.ToString());
                Thread.CurrentThread.Join(200);
                if (_dataReceived)
                {
                    _sp.RtsEnable = true;
                    Thread.CurrentThread.Join(1000);
                    _sp.RtsEnable = false;
                    Thread.CurrentThread.Join(200);
                    _sp.Write(Encoding.ASCII.GetString(new byte[] { 0x07 }));
                    Thread.CurrentThread.Join(200);
                    _sp.Write("6");
                    Thread.CurrentThread.Join(200);
                    _sp.Write("Q");
                    Thread.CurrentThread.Join(200);
                    _sp.RtsEnable = true;
                    _sp.DtrEnable = false;
                    if (_sp.IsOpen)
                        _sp.Close();
                    // When the answer came at a lower rate, the file and port are reopened through
                    // openPort. That recreates the file, the timer and the SerialPort at 115200,
                    // and a failed reopen breaks the loop with false.
                    if (baudRate != 115200)
                    {
                        _status = "Resetting base ...";
                        Thread.CurrentThread.Join(500);
                        disableTimer();
                        _sp.Close();
                        fout.Close();
                        if (!openPort())
                            break;
                    }
                    _probing = false;
                    retVal = true;
                    break;
                }
            }
            // The port is closed on every path, so initMetrologic must open it again after a
            // success.
            _probing = false;
            _sp.DtrEnable = false;
            if (_sp.IsOpen)
                _sp.Close();
            return retVal;
        }

        /// <summary>Initializes the Metrologic Scanner</summary>
        private void initMetrologic()
        {
            _status = "Attempting to communicate with base...";
            Thread.CurrentThread.Join(200);
            try
            {
                if (findBaudRate())
                {
                    _status = "Response Received...";
                    Thread.CurrentThread.Join(1000);
                    // Opens the port that findBaudRate left closed, which is the one openPort
                    // created again when the rate had changed.
                    _sp.Open();
                    _sp.RtsEnable = true;
                    // From now on, sp_DataReceived passes incoming Metrologic chunks to
                    // processData.
                    _doWrite = true;
                    _status = "Waiting for file...";
                    _sp.Write("Metrologic-Up" + _carriageReturn);
                }
                else
                {
                    _status = "Failed to Initalize Base.";
                    _statusCode = (int)StatusCodes.Error;
                }
            }
            catch (Exception e)
            {
                // This runs on its own thread, where a thrown error would end the program.
                DebugMessage = e.ToString();
                _status = "Failed to Initalize Base.";
                _statusCode = (int)StatusCodes.Error;
            }
        }

        /// <summary>Ticks according to input timer</summary>
        private void timer_Tick(Object sender)
        {
            // Runs on a thread-pool thread. Closing the port and file makes later chunks stop in
            // processData.
            disableTimer();
            _status = "Timeout! Make sure your scanner is in upload mode and try again.";
            _statusCode = (int)StatusCodes.Error;
            if (_sp != null)
                _sp.Close();
            if (fout != null)
                fout.Close();
        }

        /// <summary>Disables the Timer</summary>
        private void disableTimer()
        {
            if (_timer != null)
            {
                // The timer is stopped, disposed and nulled, so repeated calls from the error
                // paths do nothing.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _timer.Dispose();
                _timer = null;
            }

        }

        public bool CanExecute()
        {
            try
            {
                return true;
            }
            catch (Exception e)
            {
                DebugMessage = e.ToString();
                return false;
            }
        }

        public void GetPortableReaderFile(string comPort, string readerType, string parentId,string brabenixUserId, string login)
        {
            DebugMessage = "Started Get Portable Reader File";
            _comPort = comPort;
            // An empty parentId keeps the earlier ParentId. Any other value, including null, must
            // parse as a Guid or the constructor throws, and brabenixUserId is always parsed.
            if (parentId != string.Empty)
                ParentId = new Guid(parentId);
            BrabenixUserId = new Guid(brabenixUserId);
            BrabenixLogin = login;
            _readerType = readerType;

            // Clears the result, so callers polling StatusCode see Working until the dialog or the
            // read sets another value.
            _filePath = "";
            _status = "";
            _statusCode = (int)StatusCodes.Working;
            _isGettingFile = true;
            Thread _newThread = new Thread(StartGetPortableReaderFile);
            _newThread.SetApartmentState(ApartmentState.STA);
            _newThread.Start();
        }
        public void StartGetPortableReaderFile()
        {
            // On OK, saveFileDialog_FileOk has already run the read inside ShowDialog, so only the
            // cancel case is handled here.
            if (_saveFileDialog.ShowDialog(ProcessManipulation.GetForemostIEWindow()) != DialogResult.OK)
            {
                _isGettingFile = false;
                _status = "No file selected";
                _statusCode = (int)StatusCodes.Error;
                _filePath = "";
            }
        }
        private bool ValidateFile(string filePath, string currentStoreCode)
        {
            try
            {
                string storeCode;
                int fileCode;
                int currentCode;
                // The status is reset to Working with an empty message, and success leaves it that
                // way, since only a failure changes it.
                _status = string.Empty;
                _statusCode = (int)StatusCodes.Working;
                using (FileStream fsFile = new FileStream(_filePath, FileMode.Open, FileAccess.Read))
                {
                    // Both callers pass the current _filePath, the file opened here. Only its
                    // first line, the store code, is read.
                    storeCode = new StreamReader(fsFile).ReadLine();
                    if (ValidateStoreCode)
                    {
                        // The codes are compared as integers, so "0012" matches "12". A
                        // non-numeric value on either side counts as a mismatch.
                        if (!int.TryParse(storeCode, out fileCode)
                        || !int.TryParse(currentStoreCode, out currentCode)
                        || currentCode != fileCode)
                        {
                            _status = "Store Code is not valid";
                            _statusCode = (int)StatusCodes.StoreCodeDoesNotMatch;
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // The error is recorded in DebugMessage before being rethrown to the caller.
                this.DebugMessage = e.ToString();
                throw e;
            }
        }
        public void UploadExistingFile(string filePath, string parentId, string brabenixUserId, string login, string storeCode)
        {
            _status = string.Empty;
            // A missing file sets Error and leaves the stored path and user fields unchanged.
            if (!File.Exists(filePath))
            {
                _status = "The file specified does not exist";
                _statusCode = (int)StatusCodes.Error;
                return;
            }
            _filePath = filePath;
            if (parentId != string.Empty)
                ParentId = new Guid(parentId);
            BrabenixUserId = new Guid(brabenixUserId);
            BrabenixLogin = login;
            // The result is ignored here, and callers read the outcome from Status and StatusCode:
            // Working on success, StoreCodeDoesNotMatch on failure.
            ValidateFile(_filePath, storeCode);
        }
    }
}
