/*
 * Logs a user in against a remote vehicle API, keeps the session, search filters and map state in
 * static fields, and turns the vehicle lists the API returns into CarPlacement objects for
 * display. DoLogin must run first: it stores the user token that LoadUserType, GetInfoList and
 * GetInfoListSearch send in the Token-User header. Both list methods build a query from the shared
 * filter fields and pass the URL to List, which downloads the JSON, skips records without
 * coordinates, widens the shared bounding box and builds CarPlacement objects. Each CarPlacement
 * constructor bumps the shared battery totals, which List zeroes before it builds the new set.
 */
using Plugin.Settings.Abstractions;

using System;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Net;
using System.Threading.Tasks;

using Taldaria.Data;
using Taldaria.Settings;

namespace IxnoRa
{
    public class Shared
    {
        /// <summary>
        /// Both are read from the settings on every access, so a change there applies to the next
        /// request.
        /// </summary>
        private static string dom => Taldaria.Settings.Security.Dom;
        private static string apistring => Taldaria.Settings.Security.APIString;

        /// <summary>
        /// Bounding box of the points returned by the last List call that showed any record; List
        /// overwrites it from its first shown record.
        /// </summary>
        public static double upperlat;
        public static double upperlon;
        public static double lowerlat;
        public static double lowerlon;

        /// <summary>
        /// The user's position, sent with both list queries; it is 0 until set, and DoLogOff puts
        /// it back to 0.
        /// </summary>
        public static double userlat = 0;
        public static double userlon = 0;

        /// <summary>
        /// Search filters read by both list queries, except that GetInfoListSearch takes VIN and
        /// stock number as arguments instead of these two; ResetSearch clears all of them to empty.
        /// </summary>
        public static string vinnosearch = "";
        public static string stocknosearch = "";
        public static string make = "";
        public static string model = "";
        public static string color = "";

        public static string accountname = "";

        public static string year = "";

        public static string usertoken;
        public static string usertype;
        public static bool accessdealers;

        /// <summary>
        /// Counts from the last List call: indices 0 to 3 count the FINE, LOW, DISCONNECTED and
        /// DEAD battery states, and index 4 counts every vehicle built; the CarPlacement
        /// constructor does the counting.
        /// </summary>
        public static int[] totals = new int[5];

        public static CarPlacement selectedvehicle;

        public static bool userInformedGpsIsOff = false;

        public static async Task<bool> DoLogin(string username, string password)
        {

            try
            {
                var token = await Login.PostLogin(username, password);

                JsonValue json = JsonValue.Parse(token);
                // ToString on a JSON string value keeps its quotes, so they are stripped; the same
                // is done for every field read further down.
                string restoken = json["UserToken"].ToString().Replace("\"", "");
                // The token is stored before GetAccount and LoadUserType run, since LoadUserType
                // sends usertoken as a header.
                Taldaria.Settings.Security.AuthToken = restoken;
                usertoken = restoken;

                await Taldaria.Data.Account.GetAccount();
                LoadUserType();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as a login error or a response without UserToken, returns
                // false; failures inside LoadUserType are swallowed there and don't change the
                // result.
                Console.WriteLine("Error:" + ex.Message);
                return false;
            }
        }

        private static void LoadUserType()
        {

            try
            {
                // A blocking GET that sends both the API token and the user token.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(dom + "/api/users/dev/002/GetUserType");
                httpWebRequest.ContentType = "text/json";
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add("Token-API", apistring);
                httpWebRequest.Headers.Add("Token-User", usertoken);
                using (var httpResponse = httpWebRequest.GetResponse() as HttpWebResponse)
                {

                    // A non-OK status is only logged; the body is still read below.
                    if (httpResponse.StatusCode != HttpStatusCode.OK)
                    {
                        Console.Out.WriteLine("Error fetching data. Server returned status code: {0}", httpResponse.StatusCode);
                    }
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var responseText = streamReader.ReadToEnd();
                        if (string.IsNullOrWhiteSpace(responseText))
                        {
                            Console.Out.WriteLine("Response contained empty body...");
                        }
                        else
                        {
                            JsonValue json = JsonValue.Parse(responseText);
                            // A missing CurrentAccountName gives a fallback text, but UserType and
                            // AccessDealers must be present: if one is missing, the exception is
                            // caught below after accountname was already set, and usertype or
                            // accessdealers keep earlier values.
                            if (!json.ContainsKey("CurrentAccountName"))
                            {
                                accountname = "Account: Not Available";
                            }
                            else
                            {
                                accountname = "Account: " + json["CurrentAccountName"].ToString().Replace("\"", "");
                            }
                            usertype = json["UserType"].ToString().Replace("\"", "");
                            accessdealers = Boolean.Parse(json["AccessDealers"].ToString().Replace("\"", ""));
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Sent as includelocal, which appears in the query as True or False; ResetSearch sets it
        /// back to false.
        /// </summary>
        public static bool otherdealers = false;
        /// <summary>
        /// restrictby goes into the query as given, without encoding; the request always asks for
        /// page 1 with 50 items.
        /// </summary>
        public static List<CarPlacement> GetInfoList(string restrictby)
        {
            // The typed filter values are URL-encoded. userlat and userlon have any comma turned
            // into a dot so the query always carries dot decimals whatever the culture.
            string extra = "?pageindex=1&pagesize=50&restrictby=" + restrictby + "&vinno=" + WebUtility.UrlEncode(vinnosearch) + "&stockno=" + WebUtility.UrlEncode(stocknosearch) + "&make=" + WebUtility.UrlEncode(make) + "&model=" + WebUtility.UrlEncode(model) + "&color=" + WebUtility.UrlEncode(color) + "&includelocal=" + otherdealers.ToString() + "&year=" + WebUtility.UrlEncode(year) + "&userlatitude=" + userlat.ToString().Replace(",",".") + "&userlongitude=" + userlon.ToString().Replace(",", ".");
            return (List(dom + "/api/vehicles/dev/002/active" + extra));
        }

        /// <summary>
        /// Same query as GetInfoList but against the search endpoint, with VIN and stock number
        /// taken from the arguments and no restrictby.
        /// </summary>
        public static List<CarPlacement> GetInfoListSearch(string vinno, string stockno)
        {
            string extra = "?pageindex=1&pagesize=50&vinno=" + WebUtility.UrlEncode(vinno) + "&stockno=" + WebUtility.UrlEncode(stockno) + "&make=" + WebUtility.UrlEncode(make) + "&model=" + WebUtility.UrlEncode(model) + "&color=" + WebUtility.UrlEncode(color) + "&includelocal=" + otherdealers.ToString() + "&year=" + WebUtility.UrlEncode(year) + "&userlatitude=" + userlat.ToString().Replace(",", ".") + "&userlongitude=" + userlon.ToString().Replace(",", ".");
            return (List(dom + "/api/vehicles/dev/002/search" + extra));
        }

        private static List<CarPlacement> List(string requestString)
        {
            // Formatting a known value under the current culture shows whether its decimal
            // separator is a comma; if so, the API's dot decimals are turned into commas below so
            // the culture-dependent parses read them correctly.
            double amount = 12.44;
            string numberAsString = amount.ToString("#0.00");

            List<CarPlacement> returnitems = new List<CarPlacement>();

            // The whole body is read before parsing; a network error here propagates to the caller
            // and leaves totals and bounds untouched.
            WebClient wc = new WebClient();
            wc.Headers.Add("Token-API", apistring);
            wc.Headers.Add("Token-User", usertoken);
            wc.Headers.Add("content-type", "text/json");

            Stream data = wc.OpenRead(requestString);
            StreamReader reader = new StreamReader(data);
            string s = reader.ReadToEnd();
            data.Close();
            reader.Close();
            wc.Dispose();

            JsonValue json = JsonValue.Parse(s);

            // Zeroed before the loop because each CarPlacement constructed below increments them.
            totals[0] = 0;
            totals[1] = 0;
            totals[2] = 0;
            totals[3] = 0;
            totals[4] = 0;

            // The body must be a JSON array of objects.
            foreach (JsonObject list in json)
            {

                string lat = (list["Latitude"].ToString());
                string lon = (list["Longitude"].ToString());

                if (numberAsString.Contains(","))
                {
                    lat = lat.Replace(".", ",");
                    lon = lon.Replace(".", ",");
                }

                // A coordinate that fails to parse stays 0.0 and so, like a true zero, keeps the
                // record out of both the result and the bounds.
                double strlat = 0.0;
                double.TryParse(lat, out strlat);

                double strlon = 0.0;
                double.TryParse(lon, out strlon);

                // The first shown record seeds the bounding box, so the bounds never start from
                // stale values of an earlier call. If no record is shown, the bounds keep whatever
                // the previous call left.
                if (returnitems.Count == 0 && strlat != 0.0 && strlon != 0.0)
                {
                    upperlat = double.Parse(lat);
                    upperlon = double.Parse(lon);
                    lowerlat = double.Parse(lat);
                    lowerlon = double.Parse(lon);
                }

                // The bounds include only the records added to the result below, those with both
                // coordinates nonzero, so the box covers just the points that are shown.
                if (strlat != 0.0 && strlon != 0.0)
                {
                    if (double.Parse(lat) > upperlat) { upperlat = double.Parse(lat); }
                    if (double.Parse(lat) < lowerlat) { lowerlat = double.Parse(lat); }
                    if (double.Parse(lon) > upperlon) { upperlon = double.Parse(lon); }
                    if (double.Parse(lon) < lowerlon) { lowerlon = double.Parse(lon); }
                }

                string description = list["CustomVehicleDescription"].ToString().Replace("\"", "");
                // The title is the stock number plus the last six characters of the VIN, for
                // example "S123 - 4A5B6C", or the whole VIN when it is shorter.
                string stocktitle = list["StockNo"].ToString().Replace("\"", "") + " - " + list["VinNo"].ToString().Replace("\"", "").Substring(Math.Max(0, list["VinNo"].ToString().Replace("\"", "").Length - 6));
                // A VehicleId that is not an integer throws and ends the whole call, even for a
                // record that would be skipped for missing coordinates.
                int vehid = int.Parse(list["VehicleId"].ToString().Replace("\"", ""));

                if (strlat != 0.0 && strlon != 0.0)
                {
                    // UserDescription is passed as the battery status that the constructor matches
                    // on.
                    returnitems.Add(new CarPlacement(vehid, description, stocktitle, list["Year"].ToString().Replace("\"", ""), list["Make"].ToString().Replace("\"", ""), list["Model"].ToString().Replace("\"", ""), list["Colour"].ToString().Replace("\"", ""), list["UserDescription"].ToString().Replace("\"", ""), list["LastSeen"].ToString().Replace("\"", ""), double.Parse(lat), double.Parse(lon)));
                }
            }

            return returnitems;

        }

        /// <summary>
        /// Clears the search filters but keeps the user's position.
        /// </summary>
        public static void ResetSearch()
        {
            vinnosearch = "";
            stocknosearch = "";
            make = "";
            model = "";
            color = "";
            year = "";
            otherdealers = false;
        }

        /// <summary>
        /// Clears the saved credentials and session fields; accountname ends up empty.
        /// </summary>
        public static void DoLogOff()
        {
            SettingsSave.Username = null;
            SettingsSave.Password = null;
            SettingsSave.DeviceToken = null;

            usertoken = null;
            accountname = null;
            usertype = "";
            accessdealers = false;

            accountname = "";

            userlat = 0;
            userlon = 0;
        }

        /// <summary>
        /// Great-circle distance by the spherical law of cosines, with the arc in degrees converted
        /// to statute miles; 'K' gives kilometres, 'N' nautical miles, and any other char leaves
        /// miles.
        /// </summary>
        public static double distanceCalc(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            double theta = lon1 - lon2;
            double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
            // Rounding can push dist slightly above 1 for identical points, so it is capped at 1,
            // where Math.Acos gives 0 rather than NaN.
            dist = Math.Acos(Math.Min(dist, 1));
            dist = rad2deg(dist);
            // One degree of arc is 60 nautical miles, and 1.1515 turns nautical into statute
            // miles; for example, points one degree of latitude apart give about 69.09 miles, or
            // 111.19 km with 'K'.
            dist = dist * 60 * 1.1515;
            if (unit == 'K')
            {
                dist = dist * 1.609344;
            }
            else if (unit == 'N')
            {
                dist = dist * 0.8684;
            }
            return (dist);
        }

        static double deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        static double rad2deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }
    }

    /// <summary>
    /// A vehicle ready for the map or list. Constructing one changes Shared.totals, so every
    /// instance counts toward the current totals.
    /// </summary>
    public class CarPlacement
    {
        public CarPlacement(int vehicleid, string title, string stock, string vyear, string vmake, string vmodel, string vcolor, string batt, string lastseen, double latitude, double longitude)
        {
            // Example: lastseen 3, stock "S1 - ABC123", year Y, make Mk, model Md and colour C
            // give "DSI: 3[S1 - ABC123] Y Mk Md C"; no space separates lastseen from the bracket.
            subtitle = "DSI: " + lastseen + "[" + stock + "] " + vyear + " " + vmake + " " + vmodel + " " + vcolor;
            infotitle = vyear + " " + vmake + " " + vmodel + " " + vcolor;
            stocktitle = stock;
            year = vyear;
            make = vmake;
            model = vmodel;
            color = vcolor;
            Latitude = latitude;
            Longitude = longitude;
            Vehicleid = vehicleid;
            batterystatus = batt;
            dsi = lastseen;
            // Matches are exact and case-sensitive; any other status leaves batticon null and
            // counts only in totals[4].
            if (batt == "FINE")
            {
                batticon = "batterygood.png";
                Shared.totals[0] = Shared.totals[0] + 1;
            } else if (batt == "LOW")
            {
                batticon = "batterylow.png";
                Shared.totals[1] = Shared.totals[1] + 1;
            } else if (batt == "DISCONNECTED")
            {
                batticon = "batterynone.png";
                Shared.totals[2] = Shared.totals[2] + 1;
            } else if (batt == "DEAD")
            {
                batticon = "batterydead.png";
                Shared.totals[3] = Shared.totals[3] + 1;
            }

            Shared.totals[4] = Shared.totals[4] + 1;
        }

        public string batticon { get; set; }
        public string dsi { get; set; }
        public string batterystatus { get; set; }
        public string subtitle { get; set; }
        public string infotitle { get; set; }
        public string year { get; set; }
        public string make { get; set; }
        public string model { get; set; }
        public string color { get; set; }
        public string stocktitle { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int Vehicleid { get; set; }
    }
}
