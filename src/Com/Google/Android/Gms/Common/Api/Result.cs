/*
 * Declares a result that carries a Status, and a callback that receives results of a chosen Result
 * type.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		/// <summary>
		/// Returns the Status object from the command that produced this result.
		/// </summary>
		Status getStatus();
	}

	public interface ResultCallback<R> where R : Result
	{
		void onResult(R result);
	}
}
