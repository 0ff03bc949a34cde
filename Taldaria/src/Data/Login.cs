/*
 * Sends a login request and returns the server's raw response unparsed, leaving any exception to
 * the caller.
 */
using System;
using Newtonsoft.Json;
using Taldaria.Objects;
using Taldaria.Settings;
using Taldaria.Helpers;
using System.Threading.Tasks;

using Taldaria.Enums;

namespace Taldaria.Data
{
	public class Login
	{

		public static async Task<string> PostLogin(string username, string password)
		{

			var postLogin = new RequestLogin();
			// The device model from the DeviceInfo plugin is sent along with the credentials as
			// the device identifier.
			postLogin.DeviceIdentifier = Plugin.DeviceInfo.CrossDeviceInfo.Current.Model;
			postLogin.Username = username;
			postLogin.Password = password;

			string ret = await Web.PostRequest("/api/users/dev/003/ValidateQ", Web.PrepareHttpContentJson(postLogin));
			return ret;
		}

	}

}
