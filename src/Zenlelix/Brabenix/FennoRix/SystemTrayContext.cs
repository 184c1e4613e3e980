/*
 * Defines the event data the listener raises. One type turns a numeric listener state and an error
 * into display text; the other carries the details of a handled request and sorts its error text
 * into a severity. PortListener builds the state arguments from its State enum and the request
 * arguments from the referrer, raw URL, response text and error. The severity depends on
 * substrings that match that listener's error messages.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Zenlelix.Brabenix.FennoRix {
    public class NotifyOfListenerStateArgs : System.EventArgs {
        private readonly int _State;
        private readonly string _Error;
        private string secure;

        /// <summary>
        /// The flag only chooses the label suffix; the state number and the error are kept as
        /// given.
        /// </summary>
        public NotifyOfListenerStateArgs(int state, string error, bool isSecure) {
            _State = state;
            _Error = error;
            if(isSecure) {
                secure = "(HTTPS listener)";
            }
            else {
                secure = "(HTTP listener)";
            }
        }

        /// <summary>
        /// Numbers 1 to 4 follow PortListener's State values; any other number yields 'Unknown
        /// State'.
        /// </summary>
        public string State {
            get {
                switch(_State) {
                    case 1:
                        return "Initialized " + secure;
                    case 2:
                        return "Started " + secure;
                    case 3:
                        return "Stopped " + secure;
                    case 4:
                        return "Error  " + secure;
                    default:
                        return "Unknown State " + secure;
                }
            }
        }

        public string Error {
            get {
                // Null or empty error text reads as 'No Errors'; anything else gets an 'Error: '
                // prefix.
                if(String.IsNullOrEmpty(_Error)) {
                    return "No Errors";
                }
                else {
                    return "Error: " + _Error;
                }
            }
        }
    }

    public class NotifyOfRequestEventArgs : System.EventArgs {
        public string Requester;
        public string RequestContext;
        public string Response;
        /// <summary>
        /// Built once in each constructor and not refreshed when the public fields change later.
        /// </summary>
        public string AllInfo;
        private string _Error;
        public System.Net.HttpListenerContext ContextListener;
        public System.Net.HttpListenerRequest RequestListener;
        public System.Net.HttpListenerResponse ResponseListener;
        /// <summary>
        /// Assigned by the Error setter or copied from another instance; each constructor goes
        /// through one of these, so it holds a member of ErrorSeverity.
        /// </summary>
        public ErrorSeverity ErrorType;

        public enum ErrorSeverity {
            None = 1,
            BadRequest = 2,
            KnownPrinterException = 3,
            KnownQBException = 4,
            UnauthorizedException = 5,
            Fatal = 6
        };

        public string Error {
            get {
                if(String.IsNullOrEmpty(_Error)) {
                    return "No Errors";
                }
                else {
                    return "Error: " + _Error;
                }
            }
            // Branches are tested in order and the first match wins, so text containing both
            // 'Invalid function call' and 'UnauthorizedAccessException' is BadRequest. 'No Errors'
            // maps to None, so the getter's output for an empty error round-trips.
            set {
                _Error = value;
                if(String.IsNullOrEmpty(_Error) || _Error == "No Errors") {
                    this.ErrorType = ErrorSeverity.None;
                }
                //Handle Bad Request Errors
                else if(_Error.Contains("Invalid rawUrl sent in the request") ||
                       _Error.Contains("Bad Request Received") ||
                       _Error.Contains("Request sent from invalid site") ||
                       _Error.Contains("Could Not understand request") ||
                       _Error.Contains("Invalid function call")) {
                    this.ErrorType = ErrorSeverity.BadRequest;
                    return;
                }
                //Handle Specific Printer Exceptions:
                else if(_Error.Contains("CURRENTLY PRINTING") ||
                       _Error.Contains("The request had no body. Can not print") ||
                       _Error.Contains("No Printing Service Endpoint Address assigned")) {
                    this.ErrorType = ErrorSeverity.KnownPrinterException;
                    return;
                }
                else if(_Error.Contains("QuickBooks company file does not exist") ||
                        _Error.Contains("QuickBooks session already open") ||
                       _Error.Contains("Failed to open local connection to QuickBooks: ") ||
                       _Error.Contains("QuickBooksSessionOpenException")) {
                    this.ErrorType = ErrorSeverity.KnownQBException;
                }
                else if(_Error.Contains("UnauthorizedAccessException")) {
                    this.ErrorType = ErrorSeverity.UnauthorizedException;
                }
                //Handle Fatal Error
                else {
                    // Any text that matches none of the known phrases, including an unexpected
                    // exception dump, counts as Fatal.
                    this.ErrorType = ErrorSeverity.Fatal;
                }
            }
        }

        public NotifyOfRequestEventArgs(string requester, string requestContext, string response, string error) {
            this.Requester = requester;
            this.RequestContext = requestContext;
            this.Response = response;
            // Assigning through the property rather than the field computes ErrorType from the
            // error text.
            this.Error = error;
            this.ContextListener = null;
            this.RequestListener = null;
            this.ResponseListener = null;

            this.AllInfo = "Request From: " + Requester + Environment.NewLine + "Request Context: " + RequestContext + Environment.NewLine + "Response: " + Response;
        }

        /// <summary>
        /// Keeps the live listener objects and leaves the text fields empty, so AllInfo shows only
        /// the labels.
        /// </summary>
        public NotifyOfRequestEventArgs(HttpListenerRequest request, HttpListenerContext context, HttpListenerResponse response, string error) {
            this.RequestListener = request;
            this.ContextListener = context;
            this.ResponseListener = response;
            this.Error = error;
            this.Requester = "";
            this.RequestContext = "";
            this.Response = "";

            this.AllInfo = "Request From: " + Requester + Environment.NewLine + "Request Context: " + RequestContext + Environment.NewLine + "Response: " + Response;
        }

        /// <summary>
        /// Copies the stored error and severity directly, so the setter's classification is not run
        /// again; the listener references are shared with the source, and AllInfo is rebuilt from
        /// the copied text.
        /// </summary>
        public NotifyOfRequestEventArgs(NotifyOfRequestEventArgs copy) {
            this.RequestListener = copy.RequestListener;
            this.ContextListener = copy.ContextListener;
            this.ResponseListener = copy.ResponseListener;
            this._Error = copy._Error;
            this.ErrorType = copy.ErrorType;
            this.Requester = copy.Requester;
            this.RequestContext = copy.RequestContext;
            this.Response = copy.Response;

            this.AllInfo = "Request From: " + Requester + Environment.NewLine + "Request Context: " + RequestContext + Environment.NewLine + "Response: " + Response;
        }
    }
}
