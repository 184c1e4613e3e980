/*
 * Answers HTTP calls for the master component: loadResponseData maps a function name to a private
 * handler and returns its text as the response body. The two setters each read one body line, keep
 * the value in a field, then raise _masterValuesSet with both the organization and user ids.
 * Subscribers therefore always get the latest pair, even when only one of the ids has been set
 * since construction. The version text is built once per process from the executing assembly.
 */
using System;
using System.Net;
using System.Reflection;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
	internal class HTTPRequestToMaster
	{
		public event EventHandler _masterValuesSet;
		private static string _version = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build;
		private string _brabenixUserId;
		private string _organizationId;

		public HTTPRequestToMaster()
		{
			_brabenixUserId = "";
			_organizationId = "";
		}

		public string loadResponseData(string function, HttpListenerRequest requestListener)
		{
			// The null check keeps StartsWith from throwing. Names with anything after
			// "Version.js" still match here, while a null name falls through to the default branch
			// and throws.
			if(function != null && function.StartsWith("Version.js"))
			{
				//gets the version of FennoRix
				return "window.loadedFennoRixVersion = '"+Version()+"';";
			}
			switch(function)
			{
				case "Version":
					return Version();
				case "CanExecute":
					return CanExecute();
				case "SetOrganizationId":
					return SetOrganizationId(requestListener);
				case "SetBrabenixUserId":
					return SetBrabenixUserId(requestListener);
				default:
					throw new Exception("Error Invalid function call sent to the Master. Function: " + function);
			}
		}

		//Functions

		private string Version()
		{
			return _version;
		}

		private string CanExecute()
		{
			return "true";
		}

		private string SetBrabenixUserId(HttpListenerRequest requestListener)
		{
			string toReturn = "";
			var stream = requestListener.InputStream;
			var encoding = requestListener.ContentEncoding;
			toReturn = new System.IO.StreamReader(stream,encoding).ReadLine();
			// Drops the first 11 characters of the first body line. A shorter line throws
			// ArgumentOutOfRangeException, and an empty body makes ReadLine return null, which
			// then throws on Substring.
			toReturn = toReturn.Substring(11);
			_brabenixUserId = toReturn;
			fireNewNotifyOfValuesSet();
			return "Success!";
		}

		private string SetOrganizationId(HttpListenerRequest requestListener)
		{
			string toReturn = "";
			var stream = requestListener.InputStream;
			var encoding = requestListener.ContentEncoding;
			toReturn = new System.IO.StreamReader(stream,encoding).ReadLine();
			toReturn = toReturn.Substring(15);
			_organizationId = toReturn;
			fireNewNotifyOfValuesSet();
			return "Success!";
		}

		public void fireNewNotifyOfValuesSet()
		{
			// Copied to a local first so that an unsubscribe between the null check and the call
			// cannot leave a null delegate to invoke.
			EventHandler newEvent = _masterValuesSet;
			
			if(newEvent != null)
			{
				newEvent(this, new NotifyOfValuesSet(_organizationId,_brabenixUserId));
			}
		}
	}

	/// <remarks>
	/// Event args for notifying the program that the values have been set for send files
	/// </remarks>
	public class NotifyOfValuesSet:EventArgs
	{
		public readonly string OrganizationId;
		public readonly string BrabenixUserId;

		public NotifyOfValuesSet(string orgId, string brabenixUserId)
		{
			OrganizationId = orgId;
			BrabenixUserId = brabenixUserId;
		}
	}
}
