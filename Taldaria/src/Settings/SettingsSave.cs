/*
 * Stores login credentials, a device token, the last lock position and time, and favorites as
 * strings in the platform settings store from CrossSettings.Current. Each property reads or writes
 * one entry under one of the static key fields, and reads return an empty string when nothing is
 * stored. Setting ConstValue changes every key, so values written before it stay under the old
 * keys. LogOffClear resets the credential entries and session state held in other classes.
 */
using System;
using System.Collections.Generic;
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace Taldaria.Settings
{
	public static class SettingsSave
	{
		private static string Modifier = "";
		private static string UsernameKey = "username";
		private static string PasswordKey = "password";
		private static string DeviceTokenKey = "devicetoken";
		private static string LastLockLatKey = "lastlocklatkey";
		private static string LastLockLonKey = "lastlocklonkey";
		private static string LastLockTimeKey = "lastlockkeytime";
		private static string FavoriteKey = "favorite";
		private static string FavoriteDetailKey = "favoritedeet";
		private static readonly string SettingsDefault = string.Empty;

		private static ISettings AppSettings
		{
			get
			{
				return CrossSettings.Current;
			}
		}

		/// <summary>
		/// The setter appends to Modifier and to every key rather than replacing them, so values
		/// accumulate: setting "a" then "b" turns "username" into "usernameab". The getter returns
		/// only the accumulated suffix.
		/// </summary>
		public static string ConstValue
		{
			get
			{
				return SettingsSave.Modifier;
			}
			set
			{
				Modifier += value;
				UsernameKey += value;
				PasswordKey += value;
				DeviceTokenKey += value;

				LastLockLatKey += value;
				LastLockLonKey += value;
				LastLockTimeKey += value;

				FavoriteKey += value;
				FavoriteDetailKey += value;

			}
		}

		public static string Username
		{
			get
			{
				return AppSettings.GetValueOrDefault(UsernameKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(UsernameKey, value);
			}
		}

		public static string DeviceToken
		{
			get
			{
				return AppSettings.GetValueOrDefault(DeviceTokenKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(DeviceTokenKey, value);
			}
		}

		public static string Password
		{
			get
			{
				return AppSettings.GetValueOrDefault(PasswordKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(PasswordKey, value);
			}
		}

		public static double LastLockLatitude
		{ 
			get
			{
				// A missing entry gives the empty default, which fails to parse and leaves t at 0.
				// Any other text that does not parse also reads back as 0.
				double t = 0;
				double.TryParse(AppSettings.GetValueOrDefault(LastLockLatKey, SettingsDefault), out t);

				return t;
			}
			set
			{
				// ToString and TryParse both use the current culture, so the stored text reads
				// back as the same number only while that culture stays the same.
				AppSettings.AddOrUpdateValue(LastLockLatKey, value.ToString());
			}
		}

		public static double LastLockLongitude
		{
			get
			{
				double t = 0;
				double.TryParse(AppSettings.GetValueOrDefault(LastLockLonKey, SettingsDefault), out t);
				return t;
			}
			set
			{
				AppSettings.AddOrUpdateValue(LastLockLonKey, value.ToString());
			}
		}

		public static String LastLockTime
		{
			get
			{
				return AppSettings.GetValueOrDefault(LastLockTimeKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(LastLockTimeKey, value);
			}
		}

		public static string Favorite
		{
			get
			{
				return AppSettings.GetValueOrDefault(FavoriteKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(FavoriteKey, value);
			}
		}

		public static string FavoriteDetail
		{
			get
			{
				return AppSettings.GetValueOrDefault(FavoriteDetailKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(FavoriteDetailKey, value);
			}
		}

		/// <summary>
		/// Clears the stored username, password and device token. It then resets the auth token,
		/// user type, dealer access, account, global error message and user info held by other
		/// classes.
		/// </summary>
		public static void LogOffClear()
		{
			Username = null;
			Password = null;
			DeviceToken = null;

			Taldaria.Settings.Security.AuthToken = null;
			User.UserType = "";
			User.CanAccessDealers = false;

			Account.AccountName = "";
			Account.CurrentAccount = null;
			Error.GlobalErrorMessage = null;

			User.CurrentUserInfo = null;
			User.UserInfo = null;
		}
	}
}
