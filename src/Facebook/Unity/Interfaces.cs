using System.Collections.Generic;

namespace Facebook.Unity
{
	///  Callback type used for complete/cancel/error callbacks
	public delegate void FacebookDelegate<T> (T result) where T : IResult;

	///  Base result interface
	/// 
	/// Result will contain one of the following (based on the type of request):
	///  <ul>
	///  <li>Error - the error that occurred during the request.</li>
	///  <li>ResultDictionary - dictionary containing the parsed JSON result.</li>
	///  <li>RawResult - the raw string result from the native call.</li>
	/// </ul>
	public interface IResult
	{
		/// Error, if any, that occurred during the handling.
		string Error {get;}

		/// The canceled flag for UI Dialogs, true if canceled.
		bool Cancelled {get;}

		/// Dictionary containing the parsed results
		IDictionary <string, object> ResultDictionary {get;}

		/// String with the raw response
		string RawResult {get;}
	}

	/// Internal result interface
	internal interface IInternalResult : IResult
	{
		/// A string representing the callback id so we can match it to a request.
		string CallbackId { get; }
	}
}
