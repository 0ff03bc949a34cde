/*
 * Calls the user endpoints and copies parts of the results into the static Settings classes.
 * GetUserInfo and GetUserType write to Settings.User and Settings.Account. The other methods only
 * return data or a bool. Exceptions propagate, except in SaveUser, which stores the message in
 * Settings.Error.GlobalErrorMessage and returns false.
 */
using System.Threading.Tasks;
using System.Json;
using System.Net;
using Newtonsoft.Json;
using Taldaria.Objects;
using Taldaria.Helpers;
using System.Collections.Generic;
using Taldaria.Enums;

namespace Taldaria.Data
{
	public class User
	{

		public static async Task<string> GetUserInfo(int userid)
		{

			// A null token becomes empty, and all spaces are stripped, so a token " ab c " is sent
			// as "abc".
			string deviceToken = Settings.SettingsSave.DeviceToken;
			if (deviceToken == null) deviceToken = "";

			deviceToken = deviceToken.Trim().Replace(" ", "");

			string ret = await Web.GetRequest("/api/users/dev/002/getuserinfo", "?userid=" + userid + "&identity=" + deviceToken);
			var newuser = JsonConvert.DeserializeObject<Objects.User>(ret);
			// Both settings properties receive the same object instance.
			Settings.User.UserInfo = newuser;
			Settings.User.CurrentUserInfo = newuser;
			return ret;

		}

		public static async Task<string> GetUserType()
		{

			string ret = await Web.GetRequest("/api/users/dev/002/GetUserType", "");

			// JSON string values come back from ToString with their quotes, so each value has its
			// quotes removed below.
			JsonValue jsonret = JsonValue.Parse(ret);

			// CurrentAccountName is optional, but a missing UserType or AccessDealers makes the
			// indexer throw, after AccountName has already been updated.
			if (!jsonret.ContainsKey("CurrentAccountName"))
				Settings.Account.AccountName = "Account: Not Available";
			else
				Settings.Account.AccountName = "Account: " + jsonret["CurrentAccountName"].ToString().Replace("\"", "");

			Settings.User.UserType = jsonret["UserType"].ToString().Replace("\"", "");
			// bool.Parse accepts "true" or "false" in any letter case and throws on anything else.
			Settings.User.CanAccessDealers = bool.Parse(jsonret["AccessDealers"].ToString().Replace("\"", ""));

			return ret;

		}

		public static async Task<List<Objects.User>> GetUserList()
		{

			string ret = await Web.GetRequest("/api/users/dev/002/getuserlist", "");

			var reginfo = JsonConvert.DeserializeObject<List<Objects.User>>(ret);
			
			return reginfo;

		}

		public static async Task<ResponseBase> PostRegisterUser(string email, string firstname, string lastname, string mobileno, string password)
		{

			var requestRegistration = new RequestRegistration();
			requestRegistration.Email = email;
			requestRegistration.FirstName = firstname;
			requestRegistration.LastName = lastname;
			requestRegistration.MobileNo = mobileno;
			requestRegistration.Password = password;

			// The registration is posted as JSON and the reply is read as a ResponseBase.
			var reginfo = JsonConvert.DeserializeObject<ResponseBase>(await Web.PostRequest("/api/users/dev/002/registeruser", Web.PrepareHttpContentJson(requestRegistration)));

			return reginfo;
		}

		public static async Task<bool> GetAuthenticateUser(string email, string auth)
		{

			// Returns true whenever the request completes. A failure surfaces only as an
			// exception.
			await Web.GetRequest("/api/users/dev/002/authenticateregistration", "?email=" + WebUtility.UrlEncode(email) + "&authcode=" + WebUtility.UrlEncode(auth));

			return true;

		}

		public static async Task<bool> SaveUser(Objects.User user, string password)
		{

			try
			{
				// String fields are URL-encoded. PromotionalMaterials is concatenated as "True" or
				// "False".
				await Web.GetRequest("/api/users/dev/002/saveuser", "?userid=" + user.UserId + "&username=" + WebUtility.UrlEncode(user.UserName) + "&firstname=" + WebUtility.UrlEncode(user.FirstName) + "&lastname=" + WebUtility.UrlEncode(user.LastName) + "&email=" + WebUtility.UrlEncode(user.Email) + "&password=" + WebUtility.UrlEncode(password) + "&mobileno=" + WebUtility.UrlEncode(user.MobileNo) + "&promotionalmaterials=" + user.PromotionalMaterials + "&timezone=" + WebUtility.UrlEncode(user.TimeZoneName) + "&verificationcode=" + WebUtility.UrlEncode(user.VerificationCode));
				return true;
			}
			catch (System.Exception expn)
			{
				Settings.Error.GlobalErrorMessage = expn.Message;
				return false;
			}
		}

		public static async Task<bool> GetAccess(int id)
		{
			// The id is not sent with the request. The full access list is fetched and searched
			// locally.
			string ret = await Web.GetRequest("/api/users/dev/002/GetUserAccess", "");
			// Any response text containing "ErrorMessage" counts as no access.
			if (ret.Contains("ErrorMessage"))
			{
				return false;
			}
			else
			{
				var reginfo = JsonConvert.DeserializeObject<List<ResponseAccess>>(ret);
				bool access = false;
				// The loop does not stop at a match. With access ids 3 and 7, an id of 7 returns
				// true and an id of 5 returns false.
				foreach (ResponseAccess accounts in reginfo)
				{
					if (accounts.AccessId.Equals(id))
					{
						access = true;
					}
				}
				return access;
			}

		}

	}
}
