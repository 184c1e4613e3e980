/*
 * Serves local HTTP requests on one prefix and port, routing each request to a handler chosen by
 * the first path segment and returning that handler's string as a UTF-8 body. Start builds an
 * HttpListener and queues one asynchronous receive. HttpListener_GetContext answers that request,
 * raises _newRequestEvent, and only then queues the next receive, so requests are handled one at a
 * time and the shared context, request and response fields belong to the current request. The
 * Origin header decides whether CORS headers are echoed, and the Referer decides whether a request
 * is dispatched at all. Both are checked against the portal host and, when allowed, localhost.
 * State changes and master-value updates are passed on to subscribers as events.
 */
using Zenlelix.Brabenix.FennoRix.HTTPRequestToClass;
using System;
using System.Net;
using System.Text;

namespace Zenlelix.Brabenix.FennoRix {
    public class PortListener {
        private enum State {
            Initialized = 1, Started = 2, Stopped = 3, Error = 4
        };
        /// <summary>
        /// Holds scheme and host without a trailing slash, because Start appends ':' + port + '/';
        /// the text is also searched for 'https' to label state events.
        /// </summary>
        readonly string _PREFIX;
        readonly string _PORT;

        HttpListener _listener;
        /// <summary>
        /// Context, request and response of the request being handled; they are overwritten on each
        /// callback and read by loadResponseData, EchoCorsHeader and the event raisers.
        /// </summary>
        HttpListenerContext _contextListener;
        HttpListenerRequest _requestListener;
        HttpListenerResponse _responseListener;

        /// <summary>
        /// One handler per routable class name, created once in the constructor and reused across
        /// requests.
        /// </summary>
        private HTTPRequestToMaster _master;
        private HTTPRequestToPrinterList _printerList;
        private HTTPRequestToPrinter _printer;
        private HTTPRequestToPortableDataReaderInterface _portableDataReaderInterface;
        private HTTPRequestToQuickBooksInterface _quickBooksInterface;
        private HTTPRequestToSaveFile _saveFile;

        private bool _allowLocalHost;

        public event EventHandler _newRequestEvent;
        public event EventHandler _newListenerStateEvent;
        public event EventHandler _newMasterValuesSetEvent;

        private State state;
        /// <summary>
        /// Last error text; it is reset at the start of each operation and included in both
        /// state-change and request events.
        /// </summary>
        private string _error;
        public bool _isInitialized { get; set; }

        string _organizationId;
        string _brabenixUserId;

        /// <summary>
        /// Every assignment raises _newListenerStateEvent, even when the value does not change, so
        /// each request that StartListener re-arms successfully fires another Started notification.
        /// </summary>
        private State _state {
            get { return this.state; }
            set {
                this.state = value;
                fireStateChangeEvent(state);
            }
        }

        /// <summary>
        /// Creates the handlers and subscribes to the master handler so its values-set
        /// notifications are re-raised; the Initialized state is set before any outside subscriber
        /// can be attached.
        /// </summary>
        public PortListener(string prefix, string port, bool allowLocalHost) {
            _PREFIX = prefix;
            _PORT = port;
            _allowLocalHost = allowLocalHost;
            _master = new HTTPRequestToMaster();
            _printer = new HTTPRequestToPrinter();
            _portableDataReaderInterface = new HTTPRequestToPortableDataReaderInterface();
            _saveFile = new HTTPRequestToSaveFile();
            _printerList = new HTTPRequestToPrinterList();
            _quickBooksInterface = new HTTPRequestToQuickBooksInterface();
            _master._masterValuesSet += RaiseMasterValuesChanged;
            _error = "";
            _state = State.Initialized;
        }

        public void Start() {
            // Only a listener that is not running is rebuilt; after Stop or an error a new
            // HttpListener is created, because Stop also closes the old one.
            if(_state != State.Started) {
                _listener = new HttpListener();
                _listener.Prefixes.Add(_PREFIX + ":" + _PORT + "/");
                StartListener();
            }
        }

        /// <summary>
        /// Starts the listener and queues a single asynchronous receive whose callback is
        /// HttpListener_GetContext; any exception is stored in _error and moves the state to Error.
        /// </summary>
        private void StartListener() {
            _error = "";
            try {
                _listener.Start();
                _listener.BeginGetContext(HttpListener_GetContext, _listener);
                _state = State.Started;
            }
            catch(Exception e) {
                _error = e.Message;
                _state = State.Error;
            }
        }

        /// <summary>
        /// Does nothing unless the state is Started; stopping completes the pending receive, and
        /// the callback then finds the listener not listening or disposed and, seeing Stopped, does
        /// not re-arm.
        /// </summary>
        public void Stop() {
            _error = "";
            try {
                if(_state == State.Started) {
                    _listener.Stop();
                    _listener.Close();
                    _state = State.Stopped;
                }
            }
            catch(Exception e) {
                _error = e.Message;
                _state = State.Error;
            }
        }

        /**
         * Checks for the given header in the request listener, and if one exists, echos it back
         * to the response listener under the given response header name
         */

        void EchoCorsHeader(string headerName, string responseHeaderName) {
            var echo = _requestListener.Headers[headerName];
            if(!string.IsNullOrEmpty(echo)) {
                _responseListener.Headers.Add(responseHeaderName, echo);
            }
        }

        /**
         * Returns true when the given address belongs to the portal site, or to localhost when allowed
         */

        private bool IsAllowedSite(Uri uri) {
            // A null or relative address is rejected before Host is read, because Host is only
            // defined for absolute URIs.
            if(uri == null || !uri.IsAbsoluteUri) {
                return false;
            }
            string host = uri.Host;
            // Matches the portal host exactly, or any subdomain of it, ignoring case; the leading
            // dot in the suffix stops hosts that merely end in the same letters from matching.
            if(host.Equals("portal.vendor.example", StringComparison.OrdinalIgnoreCase) ||
               host.EndsWith(".portal.vendor.example", StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            return _allowLocalHost && host.Equals("localhost", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A request with no Origin header, or with one that is not an absolute URI, gets no CORS
        /// headers.
        /// </summary>
        private bool IsAllowedOrigin() {
            var origin = _requestListener.Headers["Origin"];
            Uri originUri;
            return !string.IsNullOrEmpty(origin) &&
                   Uri.TryCreate(origin, UriKind.Absolute, out originUri) &&
                   IsAllowedSite(originUri);
        }

        /// <summary>
        /// Completion callback for the single pending receive: it ends the receive, builds the
        /// answer, raises _newRequestEvent, writes the response, and then re-arms the listener
        /// unless it was stopped.
        /// </summary>
        public void HttpListener_GetContext(IAsyncResult result) {
            byte[] buffer = null;
            string responseString = "";

            try {
                _error = "";
                _listener = (HttpListener)result.AsyncState;
                if(!_listener.IsListening) {
                    return;
                }
                _contextListener = _listener.EndGetContext(result);
                _requestListener = _contextListener.Request;
                _responseListener = _contextListener.Response;

                // CORS headers are echoed before dispatch, so they are present on preflight
                // responses, normal responses and error responses alike.
                if(IsAllowedOrigin()) {
                    EchoCorsHeader("Origin", "Access-Control-Allow-Origin");
                    EchoCorsHeader("Access-Control-Request-Method", "Access-Control-Allow-Methods");
                    EchoCorsHeader("Access-Control-Request-Headers", "Access-Control-Allow-Headers");
                }

                // Preflight OPTIONS requests get an empty body and are never dispatched, so they
                // also skip the Referer check.
                if(_requestListener.HttpMethod.Equals("OPTIONS", StringComparison.InvariantCultureIgnoreCase)) {
                    responseString = "";
                    buffer = new byte[0];
                }
                else {
                    responseString = loadResponseData();
                    buffer = Encoding.UTF8.GetBytes(responseString);
                }
            }
            catch(ObjectDisposedException e) {
                // A disposed HttpListener here means the listener was closed while the receive was
                // pending, which is what Stop causes; other disposed objects are rethrown.
                if(e.Message.Contains("Cannot access a disposed object") &&
                   e.Message.Contains("Object name: 'System.Net.HttpListener'.")) {
                    //All is fine
                }
                else {
                    throw e;
                }
            }
            catch(Exception e) {
                // The full exception text goes to _error, which NotifyOfRequestEventArgs
                // classifies by substring; only the message goes into the response.
                _error = e.ToString();
                responseString = e.Message;
                // Messages that already start with 'Error' are sent as they are; others get an
                // 'Error: ' prefix, so 'Request sent from invalid site: Unknown' becomes 'Error:
                // Request sent from invalid site: Unknown'.
                if(e.Message.Substring(0, 5) == "Error") {
                    buffer = Encoding.UTF8.GetBytes(responseString);
                }
                else {
                    buffer = Encoding.UTF8.GetBytes("Error: " + responseString);
                }
            }
            finally {
                // The response is written in finally, so each accepted request gets an answer
                // whether dispatch succeeded or threw.
                if(_responseListener != null) {
                    try {
                        // The event receives the referrer and the raw URL with its leading slashes
                        // removed; a failing subscriber only sets _error and does not stop the
                        // response.
                        fireNewRequestEvent(_contextListener.Request.UrlReferrer?.AbsoluteUri
                                                  , _contextListener.Request.RawUrl.TrimStart(new char[] { '/' }), responseString, _error);
                    }
                    catch(Exception evtException) {
                        _error = evtException.Message;
                    }
                    try {
                        // A null buffer means no branch above produced a body, so a fixed failure
                        // text is sent instead.
                        buffer = buffer ?? Encoding.UTF8.GetBytes("FAILURE WITHIN LISTENER");
                        _responseListener.ContentLength64 = buffer.Length;
                        // Closing with the body sends it and ends the response; if that fails, the
                        // connection is aborted so it is not left open.
                        _responseListener.Close(buffer, true);
                    }
                    catch(Exception connException) {
                        try {
                            _responseListener.Abort();
                        }
                        catch { }
                        _error = connException.Message;
                    }
                }
            }

            //Check if we need to restart:
            if(_state != State.Stopped) {
                // Re-arming only after the response is written keeps handling to one request at a
                // time; the attempt is also made after an Error state.
                StartListener();
            }
        }

        /// <summary>
        /// Checks the Referer, splits the raw URL into a class name and a method call, and returns
        /// the string produced by the matching handler; each failure is thrown as an exception
        /// whose message the caller turns into the response body.
        /// </summary>
        private string loadResponseData() {
            string response = "Error: Bad Request Received";
            string request;
            string className;
            string fullMethodCall;
            try {
                try {
                    // A missing Referer leaves referrer null and IsAllowedSite returns false;
                    // reading AbsoluteUri for the message then raises NullReferenceException,
                    // which the catch turns into the 'Unknown' message.
                    Uri referrer = _contextListener.Request.UrlReferrer;
                    if(!IsAllowedSite(referrer)) {
                        throw new Exception("Request sent from invalid site: " + referrer.AbsoluteUri);
                    }
                }
                catch(Exception e) {
                    if(e is NullReferenceException) {
                        throw new Exception("Request sent from invalid site: Unknown");
                    }
                    throw e;
                }

                request = _contextListener.Request.RawUrl;
                // Example: '/Printer/Print?copies=2' gives className 'Printer' and fullMethodCall
                // 'Print?copies=2'; a URL with no second '/' makes IndexOf return -1, Substring
                // throws, and the outer catch reports an invalid rawUrl.
                className = request.Substring(1, request.Length - 1);
                className = className.Substring(0, className.IndexOf('/'));
                fullMethodCall = request.Substring(className.Length + 2, request.Length - className.Length - 2);
                // A method call of exactly 'Version' goes to the master handler whatever the first
                // segment was, as in '/Anything/Version'.
                if(fullMethodCall == "Version") {
                    className = "Master";
                }
            }
            catch(Exception e) {
                // Site rejections keep their own message so the request event classifies them as
                // bad requests; other parsing failures are wrapped with the full exception text.
                if(e.Message.Contains("Request sent from invalid site")) {
                    throw e;
                }
                throw new Exception("Invalid rawUrl sent in the request: " + e.ToString());
            }
            try {
                // Class names match exactly and with case; an unknown name produces the 'Could Not
                // understand request' error, which keeps its 'Error' prefix in the body.
                if(className == "Master") {
                    response = _master.loadResponseData(fullMethodCall, _requestListener);
                }
                else if(className == "PrinterList") {
                    response = _printerList.loadResponseData(fullMethodCall, _requestListener);
                }
                else if(className == "Printer") {
                    response = _printer.loadResponseData(fullMethodCall, _requestListener);
                }
                else if(className == "PortableDataReaderInterface") {
                    response = _portableDataReaderInterface.loadResponseData(fullMethodCall, _requestListener);
                }
                else if(className == "UploadTextFileInterface") {
                    // Upload requests have no stored handler; HTTPUtility.InvokeMethod is called
                    // with the upload type and the method call instead.
                    response = HTTPUtility.InvokeMethod<ComputerAccess.UploadFile.UploadTextFileInterface>(_requestListener, fullMethodCall);
                }
                else if(className == "QuickBooksInterface") {
                    response = _quickBooksInterface.loadResponseData(fullMethodCall, _requestListener);
                }
                else if(className == "SaveFile") {
                    response = _saveFile.loadResponseData(fullMethodCall, _requestListener);
                }
                else {
                    throw new Exception("Error: Could Not understand request");
                }
            }
            catch(Exception e) {
                throw e;
            }
            return response;
        }

        //Handles the raw event, by getting the three objects specialized to the event and
        //passing it to the event specialized to those objects:

        private void fireNewRequestEvent() {
            if(_newRequestEvent != null) {
                _newRequestEvent(this, new NotifyOfRequestEventArgs(_requestListener, _contextListener, _responseListener, _error));
            }
        }

        private void fireNewRequestEvent(string requester, string requestContext, string responseString, string error) {
            if(_newRequestEvent != null) {
                _newRequestEvent(this, new NotifyOfRequestEventArgs(requester, requestContext, responseString, error));
            }
        }

        /// <summary>
        /// The HTTPS label comes from the prefix text, not from the listener, so any prefix
        /// containing 'https' in any case is reported as secure.
        /// </summary>
        private void fireStateChangeEvent(State state) {
            if(_newListenerStateEvent != null) {
                bool isSecure = false;
                if(this._PREFIX.ToLower().Contains("https")) {
                    isSecure = true;
                }
                // NotifyOfListenerStateArgs switches on the enum's integer value, so the numbers 1
                // to 4 must stay aligned between the two.
                _newListenerStateEvent(this, new NotifyOfListenerStateArgs((int)state, this._error, isSecure));
            }
        }

        /// <summary>
        /// Only NotifyOfValuesSet arguments are handled; the ids are kept in fields and re-raised
        /// to this listener's subscribers as NotifyOfMasterValuesSet, with this listener as the
        /// sender.
        /// </summary>
        private void RaiseMasterValuesChanged(object sender, EventArgs e) {
            if(e is NotifyOfValuesSet) {
                NotifyOfValuesSet args = e as NotifyOfValuesSet;
                _organizationId = args.OrganizationId;
                _brabenixUserId = args.BrabenixUserId;

                if(_newMasterValuesSetEvent != null) {
                    _newMasterValuesSetEvent(this, new NotifyOfMasterValuesSet(_organizationId, _brabenixUserId));
                }
            }
        }


    }
}
