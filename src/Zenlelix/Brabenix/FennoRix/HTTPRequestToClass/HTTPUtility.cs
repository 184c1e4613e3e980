/*
 * Treats the whole request body as JSON. Deserialize builds an object of type T from it, and
 * InvokeMethod calls a named public parameterless method on that object and returns the result
 * serialized back to JSON.
 */
using System;
using System.Net;
using System.Web.Script.Serialization;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
    internal static class HTTPUtility
    {
        public static T Deserialize<T>(HttpListenerRequest requestListener)
        {
            JavaScriptSerializer ser = new JavaScriptSerializer();
            var stream = requestListener.InputStream;
            var encoding = requestListener.ContentEncoding;
            var reader = new System.IO.StreamReader(stream, encoding);
            return ser.Deserialize<T>(reader.ReadToEnd());
        }

        public static string InvokeMethod<T>(HttpListenerRequest requestListener, string methodName)
        {
            try
            {
                JavaScriptSerializer serializer =
                    new JavaScriptSerializer();
                var myObj =
                    Deserialize<T>(requestListener);
                Type type = myObj.GetType();
                // GetMethod returns null when no public method has that name, which makes this
                // line throw. A method with parameters also fails here, because null is passed as
                // the argument list.
                return serializer.Serialize(type.GetMethod(methodName)
                    .Invoke(myObj, null));
            }
            catch (Exception e)
            {
                string message = "Error Invalid function call sent to the " + typeof(T).FullName + " class. Function: " + methodName;
                Logger.Error(string.Format("{0}\nException: {1}", message, e.Message), null);
                // The new exception carries only the generic message; the original exception's
                // message reaches only the log.
                throw new Exception(message);
            }
        }
    }
}
