/*
 * Queries the vehicle endpoints and records vehicle locations, with offline fallbacks backed by
 * local files. The two vehicle-list queries share VehicleList, which writes every successful
 * result to a cache file and reads that file back when the request fails for a network reason.
 * Both public SaveLocation overloads build a query string and pass it to the private SaveLocation.
 * That method either sends the location at once or appends a LocationSave to a file for later
 * upload. The user's coordinates come from Settings.User.Latitude and Longitude, and the vehicle's
 * make and model from Settings.Vehicle.
 */
using Taldaria.Helpers;
using Taldaria.Objects;
using Taldaria.Settings;
using System;
using Newtonsoft.Json;
using System.Net;
using System.Json;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Taldaria.Data
{
	public class Vehicle
	{

		/// <summary>
		/// Settings.Vehicle.Make and Model must be set before this is called, because ToLower on a
		/// null value throws.
		/// </summary>
		public static async Task<List<VehicleCANInformation>> GetCanFilter()
		{

			// The filter has the form make:x|model:y, both in lower case, and asks for the first
			// page of up to 50 rows.
			return JsonConvert.DeserializeObject<List<VehicleCANInformation>>(await Web.GetRequest("/api/vehiclecansupport/dev/002/filter", "?pageindex=1&pagesize=50&filter=make:" + Taldaria.Settings.Vehicle.Make.ToLower() + "|model:" + Taldaria.Settings.Vehicle.Model.ToLower()));
		}

		/// <summary>
		/// A null or empty year leaves out the year term, so make "Abc" and model "Xy" give
		/// make:abc|model:xy|supported:true.
		/// </summary>
		public static async Task<List<VehicleCANInformation>> GetCanFilter(string vehicleYear, string vehicleMake, string vehicleModel)
		{

			string filteryear = "";
			if (vehicleYear != null && vehicleYear != "")
				filteryear = "|year:" + vehicleYear ?? "";

			return JsonConvert.DeserializeObject<List<VehicleCANInformation>>(await Web.GetRequest("/api/vehiclecansupport/dev/002/filter", "?pageindex=1&pagesize=50&filter=make:" + vehicleMake.ToLower() + "|model:" + vehicleModel.ToLower() + filteryear + "|supported:true"));
		}

		public static async Task<ResponseVehicleBasic> GetVehicleDetails(string VinNo)
		{
			// Decodes a VIN through the decoder endpoint. The VIN is appended to the query as
			// given.
			return JsonConvert.DeserializeObject<ResponseVehicleBasic>(await Web.GetRequest("/api/decoders/dev/001/vehicle", "?vinno=" + VinNo));
		}

		public static async Task<string> GetCanFile(int vehicleId)
		{

			// Only the BinaryFile property of the response is returned. The rest of the
			// ResponseVehicleCANFile is discarded.
			return JsonConvert.DeserializeObject<ResponseVehicleCANFile>(await Web.GetRequest("/api/vehiclecansupport/dev/002/getfile", "?vehicleid=" + vehicleId)).BinaryFile;
		}

		// Used To Get List Info
		private static async Task<List<ResponseVehicle>> GetVehiclesWithSerial(string serialno, string filename)
		{

			// Only the serial number and the user's position are filled in. The boolean
			// concatenates as "False". Commas in the formatted coordinates become dots, so a
			// culture that writes 12,5 still sends 12.5.
			string querystringextra = "?pageindex=1&pagesize=50&vinno=&stockno=&make=&model=&serialno=" + serialno + "&color=" +
									 "&includelocal=" + false +
									 "&year=" +
									 "&userlatitude=" + Settings.User.Latitude.ToString().Replace(",", ".") +
									 "&userlongitude=" + Settings.User.Longitude.ToString().Replace(",", ".");

			// Results are cached under filename for use when the network is down.
			return await VehicleList("/api/vehicles/dev/002/searchwithserial", querystringextra, filename);

		}

		public async static Task<List<ResponseVehicle>> GetCustomerVehicle(string restrictby, int vehicleid, string filename)
		{

			// Restricts by a caller-supplied value and a vehicle id. Here includelocal is the
			// literal text "false", and the coordinates are normalised to dots as in the serial
			// search.
			string querystringextra = "?pageindex=1&pagesize=50&restrictby=" + restrictby + 
									  "&vinno=" +
									  "&stockno=" +
									  "&make=" +
									  "&model=" +
									  "&color=" +
									  "&includelocal=false" +
									  "&year=" +
									  "&userlatitude=" + Settings.User.Latitude.ToString().Replace(",", ".") +
									  "&userlongitude=" + Settings.User.Longitude.ToString().Replace(",", ".") +
									  "&vehicleid=" + vehicleid;

			return await VehicleList("/api/vehicles/dev/002/customervehicles", querystringextra, filename);

		}

		/// <summary>
		/// Returns the server list on success. After a network failure it returns the cached list
		/// from filename, and after any other failure an empty list.
		/// </summary>
		private async static Task<List<ResponseVehicle>> VehicleList(string api, string querystring, string filename)
		{
	
			var infoList = new List<ResponseVehicle>();

			try
			{

				infoList = JsonConvert.DeserializeObject<List<ResponseVehicle>>(await Web.GetRequest(api, querystring));

				// Every successful fetch overwrites the cache file, so the cache mirrors the last
				// good response.
				await FileSystem.SaveLocalText(typeof(List<ResponseVehicle>), infoList, filename);

				return infoList;

			}
			catch (System.Exception expn)
			{
				// Web.NetworkIssue decides from the exception message whether the cache should be
				// used. Other errors skip the cache.
				if (Web.NetworkIssue(expn.Message))
				{
					var vehicles = await FileSystem.GetLocalText(typeof(List<ResponseVehicle>), filename);

					// If the cached value is not a List of ResponseVehicle, the as cast yields
					// null and null is returned. An exception thrown while reading the cache
					// propagates.
					infoList = vehicles as List<ResponseVehicle>;
				}

				return infoList;

			}

		}

		/// <summary>
		/// Identifies the vehicle by account vehicle id and sends an empty serial number.
		/// </summary>
		public static async Task<bool> SaveLocation(int accountvehicleid, double lat, double lon, string message, bool offlinetask, string filename)
		{

			// Coordinates are sent with a comma as the separator, so 12.5 becomes "12,5" and is
			// encoded as "12%2C5". The timestamp is UTC, and the space that UrlEncode turns into
			// "+" is then replaced with "%20".
			return await SaveLocation(accountvehicleid, "", lat, lon, message, offlinetask, "/api/logs/dev/002/savelocation",
											 "?accountvehicleid=" + accountvehicleid + "&serialno=" +
											 "&lat=" + WebUtility.UrlEncode(lat.ToString().Replace(".", ",")) +
											 "&lon=" + WebUtility.UrlEncode(lon.ToString().Replace(".", ",")) +
											 "&message=" + WebUtility.UrlEncode(message) + "&dtutc=" + WebUtility.UrlEncode(System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")).Replace("+", "%20"), filename);
		}

		/// <summary>
		/// Identifies the unit by serial number and sends 0 as the account vehicle id. The
		/// formatting is the same as in the other overload.
		/// </summary>
		public static async Task<bool> SaveLocation(string serialno, double lat, double lon, string message, bool offlinetask, string filename)
		{

			return await SaveLocation(0, serialno, lat, lon, message, offlinetask, "/api/logs/dev/002/savelocation",
											 "?accountvehicleid=" + 0 + "&serialno=" + serialno +
											 "&lat=" + WebUtility.UrlEncode(lat.ToString().Replace(".", ",")) +
											 "&lon=" + WebUtility.UrlEncode(lon.ToString().Replace(".", ",")) +
											 "&message=" + WebUtility.UrlEncode(message) + "&dtutc=" + WebUtility.UrlEncode(System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")).Replace("+", "%20"), filename);

		}

		/// <summary>
		/// The id, serial, coordinates and message are used only to build the queued LocationSave.
		/// The upload itself uses the ready-made query string.
		/// </summary>
		private static async Task<bool> SaveLocation(int accountvehicleid, string serialno, double lat, double lon, string message, bool offlinetask, string api, string querystring, string filename)
		{

			try
			{

				// With offlinetask true nothing is sent and the location is only appended to the
				// queue file.
				if (offlinetask == false)
				{

					await Web.GetRequest(api, querystring);

				}
				else
				{
					// Save Location to Text File for Later Upload
					var resInfo = new System.Collections.Generic.List<LocationSave>();

					// With no file yet nothing is queued, so the list stays empty.
					try
					{
						// The whole queue is read, extended and rewritten, so two calls running at
						// once on the same file can overwrite each other's entry.
						resInfo = await FileSystem.GetLocalText(typeof(System.Collections.Generic.List<LocationSave>), filename) as System.Collections.Generic.List<LocationSave>;
					}
					catch (System.IO.IOException)
					{
					}

					var locsav = new LocationSave(accountvehicleid, serialno, lat, lon, message);
					resInfo.Add(locsav);
					// If this write throws, the outer catch runs, and since offlinetask is true it
					// returns false.
					await FileSystem.SaveLocalText(typeof(System.Collections.Generic.List<LocationSave>), resInfo, filename);

				}

				return true;

			}
			catch (System.Exception expn)
			{

				// The upload failed because of the network, keep the location for later
				if (Web.NetworkIssue(expn.Message) && offlinetask == false)
				{

					// Save Location to Text File for Later Upload
					var resInfo = new System.Collections.Generic.List<LocationSave>();

					// With no file yet nothing is queued, so the list stays empty.
					try
					{
						// This is the same queueing as the offline branch, reached only when a
						// live upload fails for a network reason.
						resInfo = await FileSystem.GetLocalText(typeof(System.Collections.Generic.List<LocationSave>), filename) as System.Collections.Generic.List<LocationSave>;
					}
					catch (System.IO.IOException)
					{
					}

					var locsav = new LocationSave(accountvehicleid, serialno, lat, lon, message);
					resInfo.Add(locsav);
					await FileSystem.SaveLocalText(typeof(System.Collections.Generic.List<LocationSave>), resInfo, filename);

					// A location queued after a network failure still counts as saved.
					return true;

				}

				// Non-network failures, and any failure of an offline task, return false and queue
				// nothing.
				return false;

			}

		}

	}
}
