/*
 * Connects the portal to QuickBooks through QBFC 8 and moves financial data into company files.
 * One session at a time is held in _sessionManager: openSession opens it, CloseConnection ends it,
 * and every query or journal request goes through newRequest and doRequest on that session. The
 * file dialog runs on its own STA thread and the export on a background thread, while callers poll
 * IsGettingFile, getStatus, HasErrors and IsFinished. When an export step fails, the export thread
 * blocks in reportError until ContinuePastError or CancelExport pulses _errorLock, so a caller
 * that never answers leaves the export waiting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Interop.QBFC8;
using Zenlelix.Brabenix.FennoRix.Extensions;
using Zenlelix.Brabenix.FennoRix.FinancialExportService;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Quickbooks
{
    /// <summary>
    /// Talks to QuickBooks through QBFC 8: opens a company file (picked by the user or online),
    /// lists its accounts, vendors and classes, and exports the financial data of the financial
    /// export service into it as journal entries on a thread of its own, which the caller polls
    /// through getStatus, HasErrors and IsFinished.
    /// </summary>
    public class QuickBooksInterface : BaseAccess, IQuickBooksCOMInterface
    {
        /// <summary>
        /// Passed to OpenConnection2 as the application name, together with an empty application
        /// id.
        /// </summary>
        private const string _applicationName = "FennoRix";

        /// <summary>
        /// Kept in a field so that openFileDialog_FileOk can read the chosen FileName. It is
        /// created and used on the dialog's thread.
        /// </summary>
        private OpenFileDialog _openFileDialog;
        /// <summary>
        /// Replaced by each openSession call, and valid only while _sessionOpen is true.
        /// </summary>
        private IQBSessionManager _sessionManager;
        private bool _sessionOpen;
        /// <summary>
        /// These fields are volatile because the export and dialog threads write them while the
        /// caller's thread polls them.
        /// </summary>
        private volatile bool _isGettingFile, _isFinished, _hasErrors, _cancelled, _errorAnswered;
        /// <summary>
        /// _status holds only the latest export step. _filePath stays empty until a file is chosen,
        /// and is emptied again when the dialog is cancelled.
        /// </summary>
        private volatile string _filePath, _status;
        /// <summary>
        /// Guards the handshake between reportError on the export thread and ContinuePastError or
        /// CancelExport on the caller's thread.
        /// </summary>
        private readonly object _errorLock = new object();

        public string FinancialExportServiceEndpointAddress { get; set; }

        public bool IsGettingFile
        {
            get { return _isGettingFile; }
        }

        public string FilePath
        {
            get { return _filePath; }
        }

        public Guid OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>
        /// Null when ExportQuickBooksData gets a null or empty id string; otherwise it is passed
        /// with each DownloadFinancialData call.
        /// </summary>
        public Guid? ReExportId { get; private set; }

        public bool IsFinished
        {
            get { return _isFinished; }
        }

        /// <summary>
        /// The setter lets a caller clear the flag directly, but only ContinuePastError or
        /// CancelExport also wakes an export thread waiting in reportError.
        /// </summary>
        public bool HasErrors
        {
            get { return _hasErrors; }
            set { _hasErrors = value; }
        }

        public string getStatus()
        {
            return _status;
        }

        public string getDebugInformation()
        {
            return DebugMessage;
        }

        /// <summary>
        /// Answers true without any check; CanLoadAssembly is the method that probes for QBFC.
        /// </summary>
        public bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// True when a QBFC session manager can be created, i.e. the QuickBooks SDK is installed.
        /// </summary>
        public bool CanLoadAssembly()
        {
            try
            {
                // The manager is created only as a probe and then dropped. Creating it throws when
                // the QBFC COM class is not registered.
                new QBSessionManager();
                return true;
            }
            catch (Exception e)
            {
                DebugMessage = e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Shows the file dialog on its own STA thread, as the common dialogs need; the caller polls
        /// IsGettingFile until it closes and then reads FilePath.
        /// </summary>
        public bool GetQuickBooksFilename()
        {
            // Set before the thread starts, so a caller polling right after this call already sees
            // the dialog as pending.
            _isGettingFile = true;
            _filePath = "";
            Thread _newThread = new Thread(BeginGetFilePath);
            // A new Thread defaults to the multi-threaded apartment, where ShowDialog throws.
            _newThread.SetApartmentState(ApartmentState.STA);
            _newThread.Start();
            // Answers before the dialog closes; the chosen path arrives later through FilePath.
            return true;
        }

        /// <summary>
        /// Meant to run on the STA thread that GetQuickBooksFilename starts; a direct call blocks
        /// the caller until the dialog closes.
        /// </summary>
        public void BeginGetFilePath()
        {
            // The dialog is made on the thread that shows it.
            _openFileDialog = new OpenFileDialog();
            _openFileDialog.Title = "Open QuickBooks company file";
            _openFileDialog.Filter = "QuickBooks company files (*.qbw)|*.qbw|All files (*.*)|*.*";
            _openFileDialog.FileOk += openFileDialog_FileOk;
            // On OK, openFileDialog_FileOk has already set the path and cleared the flag.
            if (_openFileDialog.ShowDialog(ProcessManipulation.GetForemostIEWindow()) != DialogResult.OK)
            {
                _isGettingFile = false;
                _filePath = "";
            }
        }

        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            _filePath = _openFileDialog.FileName;
            _isGettingFile = false;
        }

        public bool OpenLocalConnection(string file)
        {
            // Only one session may be open at a time. export calls CloseConnection first, so
            // reopening for the next file does not hit this check.
            if (_sessionOpen)
            {
                throw new Exception("QuickBooks session already open");
            }
            // Checked here so that a wrong path gives a plain message before QBFC is called.
            if (!File.Exists(file))
            {
                throw new Exception("QuickBooks company file does not exist: " + file);
            }
            try
            {
                openSession(ENConnectionType.ctLocalQBD, file);
            }
            catch (Exception e)
            {
                // QBFC's exception stays as the inner exception, so the log written by reportError
                // keeps its detail.
                throw new Exception("Failed to open local connection to QuickBooks: " + e.Message, e);
            }
            return true;
        }

        public bool OpenOnlineConnection()
        {
            if (_sessionOpen)
            {
                throw new Exception("QuickBooks session already open");
            }
            try
            {
                openSession(ENConnectionType.ctRemoteQBOE, "");
            }
            catch (Exception e)
            {
                throw new Exception("Failed to open online connection to QuickBooks: " + e.Message, e);
            }
            return true;
        }

        private void openSession(ENConnectionType connectionType, string file)
        {
            // A new manager is made for every session, so a manager left behind by a failed open
            // is never reused.
            _sessionManager = new QBSessionManager();
            _sessionManager.OpenConnection2("", _applicationName, connectionType);
            try
            {
                _sessionManager.BeginSession(file, ENOpenMode.omDontCare);
            }
            catch (Exception e)
            {
                // If BeginSession fails, the connection opened just above is closed before
                // rethrowing. _sessionOpen then stays false, and a later open can start afresh.
                DebugMessage = e.ToString();
                _sessionManager.CloseConnection();
                throw;
            }
            // Set only after both steps succeed; CloseConnection relies on this flag to decide
            // whether there is a session to end.
            _sessionOpen = true;
        }

        public void CloseConnection()
        {
            if (_sessionOpen)
            {
                // Cleared first, so if EndSession throws, a later call does not try to end the
                // same session again.
                _sessionOpen = false;
                _sessionManager.EndSession();
                _sessionManager.CloseConnection();
            }
        }

        /// <summary>
        /// The full names of the accounts of the given ENAccountType, each followed by ";".
        /// </summary>
        public string GetQuickBooksAccounts(byte type)
        {
            IMsgSetRequest request = newRequest();
            // The byte is cast straight to ENAccountType, so the caller must send that enum's
            // numeric value.
            request.AppendAccountQueryRq().ORAccountListQuery.AccountListFilter.AccountTypeList.Add((ENAccountType)type);
            // The cast assumes that an account query's detail is an account list; doRequest has
            // already thrown on any non-zero status.
            IAccountRetList accounts = (IAccountRetList)doRequest(request);
            StringBuilder list = new StringBuilder();
            for (int i = 0; i < accounts.Count; i++)
            {
                // Each name is followed by ";", so two accounts give "A;B;" and no accounts give
                // an empty string.
                list.Append(accounts.GetAt(i).FullName.GetValue().removeSemiColon() + ";");
            }
            return list.ToString();
        }

        public string GetQuickBooksVendors()
        {
            IMsgSetRequest request = newRequest();
            request.AppendVendorQueryRq();
            IVendorRetList vendors = (IVendorRetList)doRequest(request);
            StringBuilder list = new StringBuilder();
            for (int i = 0; i < vendors.Count; i++)
            {
                list.Append(vendors.GetAt(i).Name.GetValue().removeSemiColon() + ";");
            }
            return list.ToString();
        }

        public string GetQuickBooksClasses()
        {
            IMsgSetRequest request = newRequest();
            request.AppendClassQueryRq();
            IClassRetList classes = (IClassRetList)doRequest(request);
            StringBuilder list = new StringBuilder();
            for (int i = 0; i < classes.Count; i++)
            {
                list.Append(classes.GetAt(i).FullName.GetValue().removeSemiColon() + ";");
            }
            return list.ToString();
        }

        private IMsgSetRequest newRequest()
        {
            IMsgSetRequest request = _sessionManager.CreateMsgSetRequest("US", 8, 0);
            // With roeStop, QuickBooks stops processing the set at the first failing request.
            request.Attributes.OnError = ENRqOnError.roeStop;
            return request;
        }

        /// <summary>
        /// Sends a request set of one request and answers the detail of its response.
        /// </summary>
        private IQBBase doRequest(IMsgSetRequest request)
        {
            // Only the first response is read, because every set built here carries a single
            // request.
            IResponse response = _sessionManager.DoRequests(request).ResponseList.GetAt(0);
            if (response.StatusCode != 0)
            {
                // A status of 0 is success; any other code throws with QuickBooks' message.
                throw new Exception("QuickBooks answered " + response.StatusCode + ": " + response.StatusMessage);
            }
            return response.Detail;
        }

        /// <summary>
        /// Starts the export of each organisation's financial data into its company file; the three
        /// lists are separated by ";" and match one for one.
        /// </summary>
        public void ExportQuickBooksData(string filenames, string organizationIds, string organizationNames, string modifiedBy, string reExportIdString)
        {
            // new Guid throws on a malformed id, before any flag is reset or any thread is
            // started.
            ReExportId = string.IsNullOrEmpty(reExportIdString) ? (Guid?)null : new Guid(reExportIdString);
            // The flags are reset on the caller's thread, so polling right after this call already
            // sees the new export as running.
            _isFinished = false;
            _hasErrors = false;
            _cancelled = false;
            _status = "Starting export";
            // The lists are matched by position, and the loop runs over ids. An empty
            // organizationIds still splits into one empty id, whose Guid parse fails inside the
            // loop and goes through reportError.
            string[] files = filenames.Split(';');
            string[] ids = organizationIds.Split(';');
            string[] names = organizationNames.Split(';');
            Thread exportThread = new Thread(() => export(files, ids, names, modifiedBy));
            // A background thread, so an unfinished export does not keep the process alive.
            exportThread.IsBackground = true;
            exportThread.Start();
        }

        private void export(string[] files, string[] ids, string[] names, string modifiedBy)
        {
            // A new service proxy is made for each export. Its Url is replaced only when an
            // endpoint address is set; otherwise the proxy keeps its default address.
            FinancialExportService.FinancialExportService service = new FinancialExportService.FinancialExportService();
            if (!string.IsNullOrEmpty(FinancialExportServiceEndpointAddress))
            {
                service.Url = FinancialExportServiceEndpointAddress;
            }
            // _cancelled is checked before each organisation and each journal entry, so
            // CancelExport takes effect at the next boundary and never in the middle of an entry.
            for (int i = 0; i < ids.Length && !_cancelled; i++)
            {
                try
                {
                    // Set first, so that reportError and addJournalEntry see the organisation
                    // currently being worked on.
                    OrganizationName = names[i];
                    OrganizationId = new Guid(ids[i]);
                    _status = "Opening QuickBooks company file " + files[i];
                    // Ends any session the caller left open, because OpenLocalConnection refuses
                    // to open a second one.
                    CloseConnection();
                    OpenLocalConnection(files[i]);
                    _status = "Downloading financial data";
                    FinancialExport[] exports = service.DownloadFinancialData(OrganizationId.ToString(), modifiedBy, ReExportId);
                    Dictionary<string, string> mapping = readMapping(service.DownloadMappingData(OrganizationId.ToString()));
                    // Lines are grouped by journal id, and each group becomes one journal entry;
                    // the groups keep the order in which each id first appears.
                    List<IGrouping<Guid, FinancialExport>> journals = exports.GroupBy(line => line.FinancialExportJournalId).ToList();
                    for (int j = 0; j < journals.Count && !_cancelled; j++)
                    {
                        _status = "Exporting journal entry " + (j + 1) + " of " + journals.Count;
                        try
                        {
                            addJournalEntry(service, journals[j].ToList(), mapping);
                            // An entry is marked successful only after QuickBooks accepted it, so
                            // a failed entry is left unmarked.
                            service.MarkExportAsSuccess(journals[j].Key.ToString());
                        }
                        catch (Exception e) when (!(e is ThreadAbortException))
                        {
                            // After the user answers, the loop goes on with the next entry unless
                            // the export was cancelled.
                            reportError(service, modifiedBy, e);
                        }
                    }
                }
                // The runtime ends a waiting export by aborting its thread when the program exits;
                // that is not an error to report.
                catch (Exception e) when (!(e is ThreadAbortException))
                {
                    // An error while opening the file or downloading data ends this organisation's
                    // work; once the user answers, the next organisation is tried.
                    reportError(service, modifiedBy, e);
                }
                finally
                {
                    // Ends the session after each organisation, before the next file is opened.
                    CloseConnection();
                }
            }
            // The closing status shows only whether CancelExport was called; an export that
            // continued past errors still ends as "Export finished".
            _status = _cancelled ? "Export cancelled" : "Export finished";
            // Set last, after the final status, because callers poll this flag to know the export
            // is done.
            _isFinished = true;
        }

        /// <summary>
        /// The mapping data holds one "code=QuickBooks name" line for each account, class and
        /// vendor code the exports use.
        /// </summary>
        private static Dictionary<string, string> readMapping(string mappingData)
        {
            Dictionary<string, string> mapping = new Dictionary<string, string>();
            // Null mapping data gives an empty dictionary. Blank lines are dropped, and "\r\n"
            // acts as a single break because empty pieces are removed.
            foreach (string line in (mappingData ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = line.IndexOf('=');
                // Lines with no '=', or starting with one, are skipped. For example, "4000 =
                // Sales" maps "4000" to "Sales", and a later line with the same code replaces the
                // earlier one.
                if (separator > 0)
                {
                    mapping[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
            return mapping;
        }

        private static string map(Dictionary<string, string> mapping, string code, string kind)
        {
            string name;
            // A null code is looked up as an empty one. A missing code throws with the kind named,
            // for example "No QuickBooks account is mapped to account code 4000".
            if (!mapping.TryGetValue(code ?? "", out name))
            {
                throw new Exception("No QuickBooks " + kind + " is mapped to " + kind + " code " + code);
            }
            return name;
        }

        /// <summary>
        /// Adds one export as a journal entry: a positive amount is a debit, a negative one a
        /// credit.
        /// </summary>
        private void addJournalEntry(FinancialExportService.FinancialExportService service, List<FinancialExport> lines, Dictionary<string, string> mapping)
        {
            IMsgSetRequest request = newRequest();
            IJournalEntryAdd entry = request.AppendJournalEntryAddRq();
            // The date comes from the first line alone; the dates of the other lines are not read.
            entry.TxnDate.SetValue(lines[0].ExportDate);
            foreach (FinancialExport line in lines)
            {
                // An unmapped code on a later line throws after earlier lines were appended, but
                // the request has not been sent yet, so nothing from this entry reaches
                // QuickBooks.
                string account = map(mapping, line.AccountCode, "account");
                // Class and vendor are optional: a null or empty code leaves that reference unset
                // instead of throwing.
                string className = string.IsNullOrEmpty(line.ClassCode) ? null : map(mapping, line.ClassCode, "class");
                string vendor = string.IsNullOrEmpty(line.VendorCode) ? null : map(mapping, line.VendorCode, "vendor");
                IORJournalLine journalLine = entry.ORJournalLineList.Append();
                // For example, 25.00 becomes a debit of 25 and -25.00 a credit of 25; an amount of
                // 0 is written as a debit.
                if (line.Amount >= 0)
                {
                    IJournalDebitLine debit = journalLine.JournalDebitLine;
                    debit.AccountRef.FullName.SetValue(account);
                    debit.Amount.SetValue((double)line.Amount);
                    debit.Memo.SetValue(line.Description ?? "");
                    if (className != null) debit.ClassRef.FullName.SetValue(className);
                    if (vendor != null) debit.EntityRef.FullName.SetValue(vendor);
                }
                else
                {
                    IJournalCreditLine credit = journalLine.JournalCreditLine;
                    credit.AccountRef.FullName.SetValue(account);
                    credit.Amount.SetValue((double)-line.Amount);
                    credit.Memo.SetValue(line.Description ?? "");
                    if (className != null) credit.ClassRef.FullName.SetValue(className);
                    if (vendor != null) credit.EntityRef.FullName.SetValue(vendor);
                }
            }
            // Asked for after all lines are built, so a line with an unmapped code throws before
            // the service is called.
            entry.RefNumber.SetValue(service.GetReferenceNumber(OrganizationId.ToString()));
            // The response detail is not used; the call is made to send the entry and to have
            // doRequest check its status.
            doRequest(request);
        }

        /// <summary>
        /// Sends the error to the service's error log, records it and waits until the user
        /// continues past it or cancels the export.
        /// </summary>
        private void reportError(FinancialExportService.FinancialExportService service, string modifiedBy, Exception error)
        {
            // The full exception is kept for getDebugInformation; a failed upload adds to this
            // message rather than replacing it.
            DebugMessage = error.ToString();
            try
            {
                // Each log entry starts with the local time in the sortable "s" format, followed
                // by the organisation and the user.
                service.UploadErrorLog(DateTime.Now.ToString("s") + " Organization: " + OrganizationName + " (" + OrganizationId + ")"
                    + " Modified by: " + modifiedBy + Environment.NewLine + error);
            }
            catch (Exception uploadError)
            {
                DebugMessage += Environment.NewLine + "The error log could not be sent: " + uploadError;
            }
            _status = "Error exporting " + OrganizationName + ": " + error.Message;
            // _errorAnswered is reset and _hasErrors set inside the lock, so an answer cannot slip
            // in between them and be lost. Wait releases the lock while blocked, and the loop
            // waits again after any wakeup that brings no answer.
            lock (_errorLock)
            {
                _errorAnswered = false;
                _hasErrors = true;
                while (!_errorAnswered)
                {
                    Monitor.Wait(_errorLock);
                }
            }
        }

        public void ContinuePastError()
        {
            lock (_errorLock)
            {
                // Does nothing when no error is waiting, so a stray or repeated call cannot answer
                // a later error in advance.
                if (_hasErrors && !_errorAnswered)
                {
                    // Clears HasErrors so that the poller stops seeing the error it has just
                    // answered.
                    _hasErrors = false;
                    _errorAnswered = true;
                    Monitor.PulseAll(_errorLock);
                }
            }
        }

        public void CancelExport()
        {
            lock (_errorLock)
            {
                // Sets both flags so that a thread waiting in reportError wakes and returns, and
                // the export loops stop at their next check.
                _cancelled = true;
                _errorAnswered = true;
                Monitor.PulseAll(_errorLock);
            }
        }
    }
}
