/*
 * Checks one security setting against the server and turns the outcome into a bool, without
 * reading the response body.
 */
using System;
using Newtonsoft.Json;
using Taldaria.Settings;
using Taldaria.Objects;
using Taldaria.Helpers;
using System.Threading.Tasks;

namespace Taldaria.Data
{
	public class Security
	{

		public Security()
		{
		}

		public static async Task<bool> GetVerifyAccess(int secsetting)
		{

			try
			{
				// The setting goes out as controltype, and controlvalue is always 0. True means
				// the request did not throw. On failure the message is kept in
				// Error.GlobalErrorMessage.
				await Web.GetRequest("/api/users/dev/002/verifysecuritysetting", "?controltype=" + secsetting + "&controlvalue=0");
				return true;
			}
			catch (System.Exception e)
			{
				Error.GlobalErrorMessage = e.Message;
				return false;
			}
		}

	}
}
