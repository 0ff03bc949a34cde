/*
 * Fetches the test cases for one product and deserializes the response into a list of
 * ResponseFitmentTestCase.
 */
using System;
using Newtonsoft.Json;
using Taldaria.Settings;
using Taldaria.Objects;
using Taldaria.Helpers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taldaria.Data
{
	public class Products
	{

		public static async Task<List<ResponseFitmentTestCase>> GetFitmentTestCase(int  productid)
		{

			return JsonConvert.DeserializeObject<List<ResponseFitmentTestCase>>(await Web.GetRequest("/api/fitments/dev/001/getproducttestcases", "?productid=" + productid));

		}


	}
}
