/*
 * Static account state. GetAccount sets CurrentAccount, and GetUserType sets AccountName with its
 * "Account: " prefix.
 */
using System.Json;
using Taldaria.Objects;
using Taldaria.Helpers;
using Taldaria.Enums;

namespace Taldaria.Settings
{
	public class Account
	{

		public static Objects.Account CurrentAccount { get; set; }
		public static string AccountName { get; set; }

	}
}
