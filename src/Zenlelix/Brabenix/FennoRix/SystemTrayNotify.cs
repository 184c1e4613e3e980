/*
 * Runs a Windows Forms tray application that, while it is being built, logs machine details and
 * makes sure a certificate, two browser settings and netsh URL reservations exist, relaunching
 * elevated or giving up if any of them fail. It then builds the tray menu and starts an HTTPS port
 * listener, plus an HTTP one when the AllowLocalHost setting is true. Both listeners raise events
 * into the same three handlers, which log requests, show print warnings, offer an elevated
 * restart, and put organization and user ids into the log4net global context. Start and Stop
 * toggle listening, the icon and the menu, and the closing flag silences request handling while
 * stopping or exiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Zenlelix.Brabenix.FennoRix.Extensions;
using System.Configuration;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using log4net;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Net;
using log4net.Layout;
using System.Globalization;

namespace Zenlelix.Brabenix.FennoRix
{
	class SystemTrayNotify : System.Windows.Forms.Form
	{
		private NotifyIcon _notifyIcon;
		private ContextMenu _contextMenu;
		private IContainer _components;		

		private MenuItem _menuVersion;
		private MenuItem _menuExit;
		private MenuItem _menuStart;
		private MenuItem _menuStop;
		private MenuItem _menuLogs;
         
        /// <summary>
        /// Absolute paths built by appending the StartIcon and StopIcon settings to the
        /// executable's directory; GetDirectoryName returns no trailing separator, so each setting
        /// must begin with one.
        /// </summary>
        private string _startIconLocation;
        private string _stopIconLocation;

        /// <summary>
        /// Set true by Stop, by the Exit item and by the elevated-restart path, and false only by
        /// Start; while true, RaiseNewRequestEvent still counts requests but logs and shows
        /// nothing.
        /// </summary>
        private bool closing;

        /// <summary>
        /// Read from the AllowLocalHost setting; when true, a second, plain HTTP listener is
        /// created and is started and stopped alongside the HTTPS one.
        /// </summary>
        private bool _allowLocalHost;

        private PortListener _portListenerHttps;
        /// <summary>
        /// Stays null when _allowLocalHost is false, which is why every use of it is guarded by
        /// that flag.
        /// </summary>
        private PortListener _portListenerHttp;
        /// <summary>
        /// Shared by both listeners and incremented once per request event, even while closing, so
        /// log numbering starts at 0 and never repeats.
        /// </summary>
        private int _requestCounter;
	
		/// <summary>
		/// Guards Start and Stop so that repeated menu clicks do nothing instead of starting or
		/// stopping the listeners twice.
		/// </summary>
		private bool _isListening;

        private const int IconSize = 16;

        /// <summary>
        /// Passed to the Icon constructor, which picks the image in the .ico file closest to 16 by
        /// 16 for the tray.
        /// </summary>
        private static readonly Size SystemTrayIconSize = new Size(IconSize, IconSize);

        /// <summary>
        /// Every step runs in order inside one try; any exception is logged and the form disposes
        /// itself, so no listener is started after a failure.
        /// </summary>
        public SystemTrayNotify()
		{
            try
            {
                TopMost = true;
                LogComputerProperties();
                
                // Needed on port 80 or https, not needed if using localhost.
                if (!AddCert() || !AddIESettings() || !AddHttpNamespaceReservation())
                {
                    // Reached when any setup step fails; the || short-circuits, so steps after the
                    // first failure are skipped. The instance then shows a failure box or
                    // relaunches elevated, and disposes itself before the menu is built.
                    RestartIfNotAdmin();
                    Logger.Info("Exiting due to the lack of Cert, missing reservation or Missing IE Setting");
                    Dispose(true);
                    return;
                }
				#region Initializations
				_menuVersion = new MenuItem();
				_menuExit = new MenuItem();
				_menuStart = new MenuItem();
				_menuStop = new MenuItem();
                _menuLogs = new MenuItem();
				_components = new System.ComponentModel.Container();
				_contextMenu = new ContextMenu();
				// The AddRange order and the Index values 0 to 4 below match, so the menu shows
				// version, Exit, Start, Stop, Logs.
				_contextMenu.MenuItems.AddRange(
								new MenuItem[] { _menuVersion, _menuExit, _menuStart, _menuStop, _menuLogs }
								);				
				 
				_menuVersion.Index = 0;
                _menuVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

				_menuExit.Index = 1;
				_menuExit.Text =  "Exit";				
				_menuExit.Click += new System.EventHandler(menuExit_Click);

				_menuStart.Index = 2;
                _menuStart.Text = "Start";
				_menuStart.Click +=new EventHandler(menuStart_Click);

				_menuStop.Index = 3;
				_menuStop.Text = "Stop";
				_menuStop.Click +=new EventHandler(menuStop_Click);

                _menuLogs.Index = 4;
                _menuLogs.Text = "Logs";
                _menuLogs.Click += new System.EventHandler(menuLogs_Click);

				// Set to the listening state in advance; Start sets the same values again once it
				// runs.
				_menuStart.Enabled = false;
				_menuStop.Enabled = true;
				_notifyIcon = new NotifyIcon(this._components);
                try
                {
                    // A missing setting makes the concatenation use an empty string rather than
                    // throw, so a bad path only fails later, when the icon is loaded.
                    _startIconLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + ConfigurationManager.AppSettings.Get("StartIcon");
                    _stopIconLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + ConfigurationManager.AppSettings.Get("StopIcon");
                }
                catch (Exception e)
                {
                    // The dialog is owned by the foremost browser window so it appears in front of
                    // the page the user is working in.
                    System.Windows.Forms.MessageBox.Show(ProcessManipulation.GetForemostIEWindow(), "Icon Locations invalid: " + Environment.NewLine + e.ToString(),
                    "Invalid Application Config",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                    Dispose(true);
                    return;
                }
				 
				// Loading a missing or invalid icon file throws here, and the outer catch logs it
				// and disposes the form.
				_notifyIcon.Icon = new System.Drawing.Icon(_startIconLocation, SystemTrayIconSize);
				_notifyIcon.ContextMenu = this._contextMenu;
				_notifyIcon.Text = "Initializing";
				_notifyIcon.Visible = true;
                try
                {
                    // bool.Parse accepts "true" or "false" in any case; a missing setting (null)
                    // or any other text throws, and both cases end in the dialog below.
                    _allowLocalHost = bool.Parse(ConfigurationManager.AppSettings.Get("AllowLocalHost"));
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(ProcessManipulation.GetForemostIEWindow(), "AllowLocalHost setting Invalid: " + Environment.NewLine + e.ToString(),
                    "Invalid Application Config",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                    Dispose(true);
                    return;
                }

                // The HTTPS prefix is the Prefix setting with the scheme prepended; the port stays
                // a string and is handed to the listener unparsed.
                _portListenerHttps = new PortListener("https://" + ConfigurationManager.AppSettings.Get("Prefix"),
                    ConfigurationManager.AppSettings.Get("HttpsPort#"), _allowLocalHost);

                // Both listeners subscribe the same three handlers, so events from either port
                // share one request counter and one log.
                _portListenerHttps._newRequestEvent += new EventHandler(RaiseNewRequestEvent);
                _portListenerHttps._newListenerStateEvent += new EventHandler(RaiseNewListenerStateEvent);
                _portListenerHttps._newMasterValuesSetEvent += new EventHandler(RaiseNewMasterValuesEvent);

                if (_allowLocalHost)
                {
                    _portListenerHttp = new PortListener("http://" + ConfigurationManager.AppSettings.Get("Prefix"),
                        ConfigurationManager.AppSettings.Get("HttpPort#"), _allowLocalHost);

                    _portListenerHttp._newRequestEvent += new EventHandler(RaiseNewRequestEvent);
                    _portListenerHttp._newListenerStateEvent += new EventHandler(RaiseNewListenerStateEvent);
                    _portListenerHttp._newMasterValuesSetEvent += new EventHandler(RaiseNewMasterValuesEvent);
                }
                _isListening = false;
                _requestCounter = 0;
				#endregion
                // Called last because it needs the icon paths, menu items, listeners and flags set
                // above.
                Start();
            }
            catch (Exception e)
            {
                Logger.Error("Error within program: " + e.ToString());
                Dispose(true);
            }
		}

        /// <summary>
        /// Host address lookups run before any setup, so a name resolution failure throws into the
        /// constructor's catch and stops the program.
        /// </summary>
        private void LogComputerProperties()
        {
            string ipStrings = "";
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                ipStrings = ipStrings + address.ToString() + Environment.NewLine;
            }
            Logger.Info("Machine Name: " + Environment.MachineName + Environment.NewLine +
                "IP Addresses: " + ipStrings + Environment.NewLine +
                "Operating System: " + ComputerDetails.GetOSVersion() + Environment.NewLine +
                "Version: " + Environment.OSVersion.ToString() + Environment.NewLine +
                "Username Running Machine: " + Environment.UserDomainName + @"\" + Environment.UserName
            );
        }

        /// <summary>
        /// Checks each of two browser settings and only writes the ones that are missing; returns
        /// false as soon as a write fails, and true without changing anything when both are already
        /// present.
        /// </summary>
        private bool AddIESettings()
        {
            if (!SetIESettings.CheckEnableCrossDomain())
            {
                if (!SetIESettings.EnableCrossDomainForTrusted())
                {
                    return false;
                }
            }
            if (!SetIESettings.CheckSiteInTrusted("storeportal.example"))
            {
                if (!SetIESettings.AddSiteToTrusted("storeportal.example"))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs "netsh http" plus the given arguments with no window and returns its standard
        /// output; ReadToEnd blocks until netsh closes its output.
        /// </summary>
        private string NetShellHttpCommand(string command)
        {
            ProcessStartInfo networkInfo = new ProcessStartInfo();
            networkInfo.FileName = "netsh";
            networkInfo.Arguments = ("http " + command);

            networkInfo.RedirectStandardOutput = true;
            networkInfo.RedirectStandardError = true;
            networkInfo.UseShellExecute = false;
            networkInfo.CreateNoWindow = true;

            Process process = Process.Start(networkInfo);
            return process.StandardOutput.ReadToEnd();
        }

        private bool NetShellHttpShow(string url)
        {
            bool result;
            
            // this only shows if there is a *valid* reservation.  Does not list out what exists
            string params1 = string.Format(CultureInfo.InvariantCulture, @"show urlacl url={0}", url);
            string outputRaw = NetShellHttpCommand(params1);

            Regex r = new Regex(string.Format(@"\sReserved URL\s*:\s*{0}\s+User:\s*\\Everyone\s+Listen:\s*Yes\s", url), RegexOptions.IgnoreCase);
            result = r.IsMatch(outputRaw);

            Logger.Info(string.Format(CultureInfo.InvariantCulture, @"Existing reservation for '{0}' - {1}", url, result));
            
            return result;
        }

        /// <summary>
        /// Any existing reservation for the URL is deleted first and its output ignored, so a
        /// reservation with other users or settings is replaced; success is judged only by netsh's
        /// success message.
        /// </summary>
        private bool NetShellHttpAdd(string url)
        {
            bool result;

            string params1 = string.Format(CultureInfo.InvariantCulture, @"delete urlacl url={0}", url);
            NetShellHttpCommand(params1);

            string params2 = string.Format(CultureInfo.InvariantCulture, @"add urlacl url={0} user=""\Everyone"" listen=yes", url);
            string outputRaw = NetShellHttpCommand(params2);

            Regex r = new Regex(@"URL\s+reservation\s+successfully\s+added");
            result = r.IsMatch(outputRaw);

            Logger.Info(string.Format(CultureInfo.InvariantCulture, @"Adding reservation for '{0}' " + " Success: {1}", url, result));
            
            return result;
        }
                
        private bool AddHttpNamespaceReservation()
        {
            // required to allow non-admin users to listen on ip not localhost

            // http://msdn.microsoft.com/en-us/library/ms733768.aspx
            // http://msdn.microsoft.com/en-us/library/ms733791.aspx

            // OS usually > 5
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major < 6)
            {
                return true;
            }

            Logger.Info("This OS requires a reservation in the access control list, checking if it exists.");

            string Prefix = ConfigurationManager.AppSettings.Get("Prefix");
            string HttpPort = ConfigurationManager.AppSettings.Get("HttpPort#");
            string HttpsPort = ConfigurationManager.AppSettings.Get("HttpsPort#");
            string HttpPrefix = string.Format(CultureInfo.InvariantCulture, @"http://{0}:{1}/", Prefix, HttpPort);
            string HttpsPrefix = string.Format(CultureInfo.InvariantCulture, @"https://{0}:{1}/", Prefix, HttpsPort);

            bool result1 = NetShellHttpShow(HttpPrefix);

            if (!result1)
            {
                result1 = NetShellHttpAdd(HttpPrefix);
            }

            bool result2 = NetShellHttpShow(HttpsPrefix);

            if (!result2)
            {
                result2 = NetShellHttpAdd(HttpsPrefix);
            }

            return (result1 && result2);
        }
        
        /// <summary>
        /// Does nothing and returns true when a certificate for Prefix already exists; otherwise it
        /// needs a non-empty SubjectAlternativeNames setting, split on ";" so "a;b" gives "a" and
        /// "b", and returns what CreateCert.Create reports.
        /// </summary>
        private bool AddCert()
        {
            
            string Prefix = ConfigurationManager.AppSettings.Get("Prefix");
            if (!CreateCert.CheckForCerts(Prefix))
            {
                string HttpsPort = ConfigurationManager.AppSettings.Get("HttpsPort#");
                Guid certPassword = Assembly.GetExecutingAssembly().GetType().GUID;
                string storedSubjectAlternativeNames = ConfigurationManager.AppSettings["SubjectAlternativeNames"];
                if (storedSubjectAlternativeNames == null || storedSubjectAlternativeNames.Length == 0)
                {
                    return false;
                }
                string[] subjectAlternativeNames = Regex.Split(storedSubjectAlternativeNames, @";");
                // A non-numeric HttpsPort# throws here, and the exception reaches the
                // constructor's outer catch, where it is logged and the tray disposed.
                if (!CreateCert.Create(Prefix, int.Parse(HttpsPort), certPassword, subjectAlternativeNames))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// When already admin, it shows a failure box and returns false: the generic text if
        /// customMessage is empty, the given message under the default title if only customHeader
        /// is empty, else both. When not admin, it calls Program.RestartAsAdmin and returns true.
        /// </summary>
        private bool RestartIfNotAdmin(string customMessage, string customHeader)
        {

            if (Program.IsAdmin)
            {
                if (string.IsNullOrEmpty(customMessage))
                {
                    MessageBox.Show(ProcessManipulation.GetForemostIEWindow(),
                        "Initialization of this program has failed.  Please contact support for assistance.",
                        "Initialization Failure",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
                else if (string.IsNullOrEmpty(customHeader))
                {
                    MessageBox.Show(ProcessManipulation.GetForemostIEWindow(), customMessage,
                    "Initialization Failure",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show(ProcessManipulation.GetForemostIEWindow(), customMessage,
                    customHeader,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                }
                return false;
            }
            else
            {
                Logger.Info("Attempting restart with Higher privileges.");
                Program.RestartAsAdmin();
                return true;
            }
        }

        private bool RestartIfNotAdmin()
        {
            return RestartIfNotAdmin("", "");
        }

        /// <summary>
        /// On Yes, it relaunches this executable with the "runAsAdmin" argument and the "runas"
        /// verb, which makes Windows ask for elevation. It shows the browser refresh note before
        /// starting the new process, then stops listening and closes this instance. On No, nothing
        /// changes.
        /// </summary>
        private void RestartAsAdminDialog()
        {
            if (MessageBox.Show(
                ProcessManipulation.GetForemostIEWindow(),
                "This user does not have access to the directory.  Would you like to restart the program as an Administrator?",
                "Insufficient Privileges",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Hand) == DialogResult.Yes)
            {
                string exeLocation = Assembly.GetExecutingAssembly().Location;
                Process program = new Process();
                program.StartInfo.FileName = exeLocation;
                program.StartInfo.Arguments = "runAsAdmin";
                program.StartInfo.Verb = "runas";
                MessageBox.Show(
                    ProcessManipulation.GetForemostIEWindow(),
                    "You will need to refresh your browser after the program has restarted."
                );
                program.Start();
                Stop();
                this.closing = true;
                Close();
            }
        }

        /// <summary>
        /// Clears closing first, so requests are handled again after a Stop. An icon or menu
        /// failure is only logged and the listeners still start; HTTP starts before HTTPS. If a
        /// listener throws, _isListening stays false, so Start can be tried again.
        /// </summary>
        private void Start()
		{
			this.closing = false;

            try
            {
                if (!_isListening)
                {
                    try
                    {
                        this._notifyIcon.Text = "Listening";
                        this._notifyIcon.Icon = new System.Drawing.Icon(this._startIconLocation, SystemTrayIconSize);
                        _menuStart.Enabled = false;
                        _menuStop.Enabled = true;
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.ToString());
                        // Could happen if program exits outside our normal errors.
                    }

                    if (_allowLocalHost)
                    {
                        _portListenerHttp.Start();
                    }

                    _portListenerHttps.Start();
                    _isListening = true;
                }
            }
            catch(Exception e)
            {
                Logger.Error("Error withing program: " + e.ToString());
            }
		}

		/// <summary>
		/// Stops HTTPS before HTTP, the reverse of Start, and sets closing so late request events
		/// are only counted; UI failures are logged and do not prevent stopping.
		/// </summary>
		private void Stop()
		{
            try
            {
                if (_isListening)
                {
                    try
                    {
                        this._notifyIcon.Text = "Stopped";
                        this._notifyIcon.Icon = new System.Drawing.Icon(this._stopIconLocation, SystemTrayIconSize);
                        _menuStart.Enabled = true;
                        _menuStop.Enabled = false;
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.ToString());
                        // could happen if program is exited outside of our normal means (Normal "errors" are all handled).
                    }
                    _portListenerHttps.Stop();
                    if (_allowLocalHost)
                    {
                        _portListenerHttp.Stop();
                    }
                    _isListening = false;
                    this.closing = true;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error within program: " + e.ToString());
            }
		}

		/// <summary>
		/// Ignores event args of any other type without counting them; the counter is read for the
		/// log text before it is incremented, so the first request is logged as number 0.
		/// </summary>
		private void RaiseNewRequestEvent(object sender, EventArgs e)
		{
            string logMessage = "";
            if (e is NotifyOfRequestEventArgs)
            {
                // Works on a copy made with the copy constructor, not on the listener's own args
                // object.
                NotifyOfRequestEventArgs newRequestEvent = new NotifyOfRequestEventArgs(e as NotifyOfRequestEventArgs);
                
                logMessage = "Request # " + this._requestCounter + " Heard:" + Environment.NewLine + newRequestEvent.AllInfo;
               
                if (!this.closing)
                {
                    switch (newRequestEvent.ErrorType)
                    {
                        case NotifyOfRequestEventArgs.ErrorSeverity.None:
                            Logger.Info(logMessage);
                            break;

                        case NotifyOfRequestEventArgs.ErrorSeverity.BadRequest:
                            Logger.Error(
                                "Error with request: " + Environment.NewLine
                                + "..." + newRequestEvent.Error + Environment.NewLine
                                + logMessage
                                );
                            break;

                        case NotifyOfRequestEventArgs.ErrorSeverity.KnownPrinterException:
                            Logger.Error(
                                "Error with printing: " + Environment.NewLine
                                + "..." + newRequestEvent.Error + Environment.NewLine
                                + logMessage
                                );

                            // Chooses the warning by a substring of the error text; any printer
                            // error without "CURRENTLY PRINTING" gets the missing-data message.
                            if (newRequestEvent.Error.Contains("CURRENTLY PRINTING"))
                            {
                                MessageBox.Show(
                                    ProcessManipulation.GetForemostIEWindow(),
                                    "Unable to print simultaneous jobs.  Please wait until the first job is done and then try again.",
                                    "Unable To Print",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning
                                );
                            }
                            else
                            {
                                MessageBox.Show(
                                    ProcessManipulation.GetForemostIEWindow(),
                                    "Unable to print due to missing data.  Please refresh your browser.",
                                    "Unable To Print",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning
                                );
                            }
                            break;

                        case NotifyOfRequestEventArgs.ErrorSeverity.KnownQBException:
                            Logger.Error(
                                "Error with QuickBooks: " + Environment.NewLine
                                + "..." + newRequestEvent.Error + Environment.NewLine
                                + logMessage
                                );
                            break;

                        // Shows the elevated-restart dialog instead of logging, so the request
                        // itself is not written to the log here.
                        case NotifyOfRequestEventArgs.ErrorSeverity.UnauthorizedException:
                            RestartAsAdminDialog();
                            break;

                        case NotifyOfRequestEventArgs.ErrorSeverity.Fatal:
                            {
                                string error = newRequestEvent.Error;
                                // Strips one leading "Error" so the log does not repeat the word;
                                // for example "Error: timeout" is logged as ": timeout". A null
                                // error is logged as empty text.
                                if (error != null && error.StartsWith("Error"))
                                {
                                    error = error.Substring("Error".Length);
                                }
                                Logger.Error(
                                    "Error Within Program: " + Environment.NewLine
                                    + "..." + error + Environment.NewLine
                                    + logMessage
                                    );
                            }
                            break;

                        // Any other severity is neither logged nor shown, though the request is
                        // still counted below.
                        default:
                            break;
                    }
                }
                this._requestCounter++;
            }
		}

        /// <summary>
        /// Logs each listener state change; the errors line is added unless the text is exactly "No
        /// Errors", so any other wording, including null, adds it.
        /// </summary>
        private void RaiseNewListenerStateEvent(object sender, EventArgs e)
        {
            
            if (e is NotifyOfListenerStateArgs)
            {
                NotifyOfListenerStateArgs newListenerStateEvent = e as NotifyOfListenerStateArgs;
                string errors = newListenerStateEvent.Error;
                if (errors == "No Errors")
                {
                    Logger.Info("State Change: " + newListenerStateEvent.State);
                }
                else
                {
                    Logger.Info("State Change: " + newListenerStateEvent.State 
                        + Environment.NewLine
                        + "Errors: " + errors);
                }
            }
        }

        /// <summary>
        /// The values go into log4net's global context, so every later log line from any thread can
        /// include them through layouts that reference OrgId or BrabenixUserId.
        /// </summary>
        private void RaiseNewMasterValuesEvent(object sender, EventArgs e)
        {
            if(e is NotifyOfMasterValuesSet)
            {
                NotifyOfMasterValuesSet newMasterValuesSetEvent = e as NotifyOfMasterValuesSet;

                log4net.GlobalContext.Properties["OrgId"] = newMasterValuesSetEvent.OrganizationId;
                log4net.GlobalContext.Properties["BrabenixUserId"] = newMasterValuesSetEvent.BrabenixUserId;
                Logger.Info("OrgID And/Or BrabenixUserId Updated");
            }
        }
		
		#region System-Generated Code
        
        /// <summary>
        /// Disposing _components also disposes the NotifyIcon created with that container, which
        /// removes the tray icon; _components is still null when setup failed before it was
        /// created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_components != null)
                {
                    _components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Sets closing even when Stop did nothing because the listeners were not running, then
		/// closes the form.
		/// </summary>
		private void menuExit_Click(Object Sender, EventArgs e)
		{
			this.Stop();
			this.closing = true;
			Close();
		}

		private void menuStart_Click(Object Sender, EventArgs e)
		{
			this.Start();
		}

		private void menuStop_Click(Object Sender, EventArgs e)
		{
			this.Stop();
		}

		private void menuLogs_Click(Object Sender, EventArgs e)
		{
			// Opens Windows Explorer at AppConstants.LogPath so the user can browse the log files.
			System.Diagnostics.Process.Start("explorer.exe", AppConstants.LogPath);
		}
		#endregion
	}
}
