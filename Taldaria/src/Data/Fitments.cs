/*
 * Posts a RequestFitment as JSON to a path the caller supplies and returns the raw response string
 * unparsed. Both methods have identical bodies.
 */
using System;
using System.Json;
using Taldaria.Settings;
using Taldaria.Objects;
using Taldaria.Helpers;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Taldaria.Data
{
	public class Fitments
	{

		public static async Task<string> SaveFitmentMethod(string requestString, RequestFitment fitment)
		{
			return await Web.PostRequest(requestString, Web.PrepareHttpContentJson(fitment));
		}

		public static async Task<string> RepairValidation(string requestString, RequestFitment fitment)
		{
			return await Web.PostRequest(requestString, Web.PrepareHttpContentJson(fitment));
		}

	}
}
