using System;

namespace VALRIDOR.ApiClient
{
    /// <summary>
    /// The error body a service sends with a 5xx reply.
    /// </summary>
    public class ResponseException
    {
        public string Message { get; set; }
        public ResponseException InnerException { get; set; }

		public Exception ToException()
		{
			return new Exception(Message, InnerException?.ToException());
		}
    }
}
