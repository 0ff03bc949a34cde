/*
 * Wraps two account calls made through Web.GetRequest. GetAccount deserializes the response into
 * Settings.Account.CurrentAccount and returns the raw JSON. SaveVerificationCode returns a bool
 * and stores any exception message in Error.GlobalErrorMessage.
 */
using System;
using System.Json;
using Taldaria.Helpers;
using Taldaria.Settings;
using Taldaria.Objects;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Taldaria.Data
{
	public class Account
	{

		public static async Task<string> GetAccount()
		{

			string ret = await Web.GetRequest("/api/accounts/dev/002/getaccount", "");

			Taldaria.Settings.Account.CurrentAccount = JsonConvert.DeserializeObject<Taldaria.Objects.Account>(ret);

			return ret;

		}

		public static async Task<bool> SaveVerificationCode(string verificationCode)
		{

			try
			{

				// The response body is ignored, so success only means the request did not throw.
				await Web.GetRequest("/api/accounts/dev/002/saveverificationcode", "?verificationcode=" + verificationCode);

				return true;
			}
			catch (System.Exception expn)
			{
				Error.GlobalErrorMessage = expn.Message;
				return false;
			}
		}

	}
}
