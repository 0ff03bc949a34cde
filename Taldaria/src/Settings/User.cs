/*
 * Static user state. GetUserInfo sets UserInfo and CurrentUserInfo to the same object. Latitude
 * and Longitude are read when vehicle queries are built.
 */
using System.Json;
using Taldaria.Objects;
using Taldaria.Helpers;
using Taldaria.Enums;

namespace Taldaria.Settings
{
	public class User
	{
		public static Objects.User CurrentUserInfo { get; set; }
		public static Taldaria.Objects.User UserInfo { get; set; }
		public static string UserType { get; set; }
		public static bool CanAccessDealers { get; set; }
		public static double Latitude { get; set; }
		public static double Longitude { get; set; }
	}
}
