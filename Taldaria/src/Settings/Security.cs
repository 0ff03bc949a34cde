/*
 * Static connection settings that depend on the selected location. Location must be set to
 * Australia, USA or Test before Dom or APIString is read, because the Default value makes both
 * throw FormatException. AuthToken is a plain settable value. CryptoString returns a fixed string.
 */
using System;
using Taldaria.Objects;
using Taldaria.Helpers;
using Taldaria.Enums;

namespace Taldaria.Settings
{
	public class Security
	{
		static Taldaria.Enums.Security.location loc;
		public static Taldaria.Enums.Security.location Location {
			get {
				return loc;
			}
			set {
				loc = value;
			}
		}

		/// <summary>
		/// Gives the base server address for the current location. For Test, the TALDARIA_TEST_DOM
		/// environment variable takes precedence over the built-in address when it is set.
		/// </summary>
		public static string Dom
		{
			get
			{
				if (loc == Taldaria.Enums.Security.location.Australia)
				{
					return "https://devapi.fleet-one.example";
				}
				else if (loc == Taldaria.Enums.Security.location.USA)
				{
					return "https://api.fleet-two.example";
				}
				else if (loc == Taldaria.Enums.Security.location.Test)
				{
					return Environment.GetEnvironmentVariable("TALDARIA_TEST_DOM") ?? "http://192.168.8.130/webapplication03";
				}
				else
				{
					throw new FormatException("Invalid Location Detected");
				}
			}
		}

		/// <summary>
		/// Gives the API key string for the current location, using the same branch order and
		/// failure case as Dom.
		/// </summary>
		public static string APIString
		{
			get
			{
				if (loc == Taldaria.Enums.Security.location.Australia)
				{
					return "YOUR_API_KEY_AUSTRALIA";
				}
				else if (loc == Taldaria.Enums.Security.location.USA)
				{
					return "YOUR_API_KEY_USA"; 
				}
				else if (loc == Taldaria.Enums.Security.location.Test)
				{
					return "YOUR_API_KEY_TEST"; 
				}
				else
				{
					throw new FormatException("Invalid Location Detected");
				}
			}
		}

		public static string AuthToken { get; set; }

		public static string CryptoString
		{
			get
			{
				return "YOUR_CRYPTO_KEY_";
			}
		}

	}
}
