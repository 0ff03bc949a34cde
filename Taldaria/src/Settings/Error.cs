/*
 * Last error message, overwritten by each catch block that sets it.
 */
using System.Json;
using Taldaria.Helpers;
using Taldaria.Enums;

namespace Taldaria.Settings
{
	public class Error
	{

		public static string GlobalErrorMessage { get; set; }

	}
}
