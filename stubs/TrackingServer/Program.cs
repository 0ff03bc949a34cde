// Stand-in for the tracking backend, which can't be had here: a small working replacement of
// the calls that the app (Shared.cs) and Taldaria.Data make. Its data is read from data.json at
// the start, and changes are kept in memory.
using System.Globalization;
using System.Text.Json.Nodes;

namespace TrackingServer;

public static class Program
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddSingleton(new Store(Path.Combine(AppContext.BaseDirectory, "data.json")));
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();
        var db = app.Services.GetRequiredService<Store>();

        app.MapPost("/api/users/dev/003/ValidateQ", async (HttpRequest req) =>
        {
            var login = await req.ReadFromJsonAsync<JsonObject>();
            var user = db.Users.FirstOrDefault(u => Str(u, "UserName") == Str(login, "Username")
                && Str(u, "Password") == Str(login, "Password") && u["Active"]?.GetValue<bool>() != false);
            if (user == null)
                return Error("Invalid username or password", 401);
            string token = Guid.NewGuid().ToString("N");
            db.Tokens[token] = user;
            return Results.Json(new { UserToken = token });
        });

        app.MapGet("/api/users/dev/002/GetUserType", (HttpRequest req) => WithUser(req, user =>
            new JsonObject
            {
                ["CurrentAccountName"] = Str(db.AccountOf(user), "AccountName"),
                ["UserType"] = Str(user, "UserType"),
                ["AccessDealers"] = user["AccessDealers"]?.GetValue<bool>() == true
            }));

        app.MapGet("/api/accounts/dev/002/getaccount", (HttpRequest req) => WithUser(req, user => db.AccountOf(user)));

        app.MapGet("/api/accounts/dev/002/saveverificationcode", (HttpRequest req) => WithUser(req, user =>
        {
            db.AccountOf(user)["VerificationCode"] = Query(req, "verificationcode");
            return Result(0, "");
        }));

        app.MapGet("/api/users/dev/002/getuserinfo", (HttpRequest req) => WithUser(req, user =>
        {
            var found = db.Users.FirstOrDefault(u => Str(u, "UserId") == Query(req, "userid"));
            return found == null ? Error("Unknown user", 404) : Public(found);
        }));

        app.MapGet("/api/users/dev/002/getuserlist", (HttpRequest req) => WithUser(req, user =>
            new JsonArray(db.Users.Where(u => Str(u, "AccountId") == Str(user, "AccountId")).Select(Public).ToArray())));

        app.MapPost("/api/users/dev/002/registeruser", async (HttpRequest req) =>
        {
            var registration = await req.ReadFromJsonAsync<JsonObject>();
            string email = Str(registration, "Email");
            if (db.Users.Any(u => string.Equals(Str(u, "Email"), email, StringComparison.OrdinalIgnoreCase)))
                return Results.Json(Result(1, "The email address is already in use"));
            var user = registration.DeepClone().AsObject();
            user["UserId"] = db.Users.Max(u => u["UserId"].GetValue<int>()) + 1;
            user["UserName"] = email;
            user["UserType"] = "";
            user["AccountId"] = 0;
            user["Active"] = false;
            user["AuthCode"] = Random.Shared.Next(100000, 1000000).ToString();
            db.Users.Add(user);
            return Results.Json(Result(0, ""));
        });

        app.MapGet("/api/users/dev/002/authenticateregistration", (HttpRequest req) =>
        {
            var user = db.Users.FirstOrDefault(u => Str(u, "Email") == Query(req, "email") && Str(u, "AuthCode") == Query(req, "authcode"));
            if (user == null)
                return Results.Json(Result(1, "Invalid authentication code"));
            user["Active"] = true;
            return Results.Json(Result(0, ""));
        });

        app.MapGet("/api/users/dev/002/saveuser", (HttpRequest req) => WithUser(req, caller =>
        {
            var user = db.Users.FirstOrDefault(u => Str(u, "UserId") == Query(req, "userid"));
            if (user == null)
                return Error("Unknown user", 404);
            foreach (var (field, name) in new[] { ("UserName", "username"), ("FirstName", "firstname"), ("LastName", "lastname"),
                ("Email", "email"), ("MobileNo", "mobileno"), ("TimeZoneName", "timezone"), ("VerificationCode", "verificationcode") })
                user[field] = Query(req, name);
            user["PromotionalMaterials"] = bool.TryParse(Query(req, "promotionalmaterials"), out bool promotional) && promotional;
            if (Query(req, "password") != "")
                user["Password"] = Query(req, "password");
            return Result(0, "");
        }));

        app.MapGet("/api/users/dev/002/GetUserAccess", (HttpRequest req) => WithUser(req, user =>
            new JsonArray(db.Access.Where(a => db.HasAccess(user, Str(a, "AccessId"))).Select(a => a.DeepClone()).ToArray())));

        app.MapGet("/api/users/dev/002/verifysecuritysetting", (HttpRequest req) => WithUser(req, user =>
            db.HasAccess(user, Query(req, "controltype")) ? Result(0, "") : Result(1, "Access denied")));

        app.MapGet("/api/vehicles/dev/002/active", (HttpRequest req) => WithUser(req, user => Vehicles(req, user)));
        app.MapGet("/api/vehicles/dev/002/search", (HttpRequest req) => WithUser(req, user => Vehicles(req, user)));

        app.MapGet("/api/vehicles/dev/002/customervehicles", (HttpRequest req) => WithUser(req, user =>
            new JsonArray(db.Vehicles.Where(v => Str(v, "AccountId") == Str(user, "AccountId")
                && (Query(req, "vehicleid") is "" or "0" || Str(v, "VehicleId") == Query(req, "vehicleid"))).Select(v => v.DeepClone()).ToArray())));

        app.MapGet("/api/vehiclecansupport/dev/002/filter", (HttpRequest req) =>
        {
            var filters = Query(req, "filter").Split('|', StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Split(':', 2)).ToDictionary(f => f[0], f => f.Length > 1 ? f[1] : "");
            var matches = db.CanSupport.Where(c => filters.All(f => c.Any(field => field.Key.Equals(f.Key, StringComparison.OrdinalIgnoreCase)
                && string.Equals(field.Value?.ToString(), f.Value, StringComparison.OrdinalIgnoreCase))));
            return Page(req, matches);
        });

        app.MapGet("/api/vehiclecansupport/dev/002/getfile", (HttpRequest req) =>
        {
            var file = db.CanFiles.FirstOrDefault(f => Str(f, "VehicleId") == Query(req, "vehicleid"));
            return file == null ? Error("No CAN file for that vehicle", 404) : Results.Json(file);
        });

        app.MapGet("/api/decoders/dev/001/vehicle", (HttpRequest req) =>
        {
            var vehicle = db.Vehicles.FirstOrDefault(v => string.Equals(Str(v, "VinNo"), Query(req, "vinno"), StringComparison.OrdinalIgnoreCase));
            return Results.Json(new
            {
                Year = Str(vehicle, "Year"), Color = Str(vehicle, "Colour"), Make = Str(vehicle, "Make"),
                Model = Str(vehicle, "Model"), Trim = Str(vehicle, "Trim"), VIN = Str(vehicle, "VinNo")
            });
        });

        app.MapGet("/api/logs/dev/002/savelocation", (HttpRequest req) =>
        {
            var vehicle = Query(req, "accountvehicleid") is "" or "0"
                ? db.Vehicles.FirstOrDefault(v => Str(v, "SerialNo") == Query(req, "serialno"))
                : db.Vehicles.FirstOrDefault(v => Str(v, "VehicleId") == Query(req, "accountvehicleid"));
            if (vehicle == null)
                return Results.Json(Result(1, "Unknown vehicle"));
            double lat = double.Parse(Query(req, "lat").Replace(',', '.'), CultureInfo.InvariantCulture);
            double lon = double.Parse(Query(req, "lon").Replace(',', '.'), CultureInfo.InvariantCulture);
            vehicle["Latitude"] = lat;
            vehicle["Longitude"] = lon;
            vehicle["LastSeen"] = Query(req, "dtutc");
            db.Locations.Add(new JsonObject
            {
                ["VehicleId"] = vehicle["VehicleId"].DeepClone(), ["Latitude"] = lat, ["Longitude"] = lon,
                ["Message"] = Query(req, "message"), ["DateUtc"] = Query(req, "dtutc")
            });
            return Results.Json(Result(0, ""));
        });

        app.MapGet("/api/fitments/dev/001/getproducttestcases", (HttpRequest req) =>
            Results.Json(new JsonArray(db.TestCases.Where(t => Str(t, "ProductId") == Query(req, "productid")).Select(t => t.DeepClone()).ToArray())));

        app.MapPost("/api/fitments/dev/001/savefitment", async (HttpRequest req) =>
        {
            var fitment = await req.ReadFromJsonAsync<JsonObject>();
            var error = db.CheckUnit(fitment);
            if (error != null)
                return Results.Json(error);
            db.Fitments.Add(fitment);
            return Results.Json(Result(0, ""));
        });

        app.MapPost("/api/fitments/dev/001/repairvalidation", async (HttpRequest req) =>
        {
            var fitment = await req.ReadFromJsonAsync<JsonObject>();
            var error = db.CheckUnit(fitment);
            if (error == null && !db.Fitments.Any(f => Str(f, "UnitSerialNo") == Str(fitment, "UnitSerialNo")))
                error = Result(3, "The unit has not been fitted");
            return Results.Json(error ?? Result(0, ""));
        });

        return app;

        IResult WithUser(HttpRequest req, Func<JsonObject, object> answer)
        {
            var user = db.Tokens.GetValueOrDefault(req.Headers["Token-User"].ToString());
            if (user == null)
                return Error("Invalid user token", 401);
            var result = answer(user);
            return result as IResult ?? Results.Json(result);
        }

        // The caller's account's vehicles, or every account's when includelocal is True and the
        // user has AccessDealers, narrowed by each non-empty filter.
        object Vehicles(HttpRequest req, JsonObject user)
        {
            bool everyAccount = string.Equals(Query(req, "includelocal"), "true", StringComparison.OrdinalIgnoreCase)
                && user["AccessDealers"]?.GetValue<bool>() == true;
            var vehicles = db.Vehicles.Where(v => everyAccount || Str(v, "AccountId") == Str(user, "AccountId"));
            foreach (var (field, name) in new[] { ("VinNo", "vinno"), ("StockNo", "stockno") })
                if (Query(req, name) is var text && text != "")
                    vehicles = vehicles.Where(v => Str(v, field).Contains(text, StringComparison.OrdinalIgnoreCase));
            foreach (var (field, name) in new[] { ("Make", "make"), ("Model", "model"), ("Colour", "color"), ("Year", "year") })
                if (Query(req, name) is var text && text != "")
                    vehicles = vehicles.Where(v => string.Equals(Str(v, field), text, StringComparison.OrdinalIgnoreCase));
            return Page(req, vehicles);
        }
    }

    static IResult Page(HttpRequest req, IEnumerable<JsonObject> records)
    {
        int index = int.TryParse(Query(req, "pageindex"), out int i) && i > 0 ? i : 1;
        int size = int.TryParse(Query(req, "pagesize"), out int s) && s > 0 ? s : 50;
        return Results.Json(new JsonArray(records.Skip((index - 1) * size).Take(size).Select(r => r.DeepClone()).ToArray()));
    }

    static string Query(HttpRequest req, string name) => req.Query[name].ToString();

    static string Str(JsonObject record, string field) => record?[field]?.ToString() ?? "";

    // A user as the app sees it: without the password and the registration code.
    static JsonNode Public(JsonObject user)
    {
        var copy = user.DeepClone().AsObject();
        copy.Remove("Password");
        copy.Remove("AuthCode");
        return copy;
    }

    internal static JsonObject Result(int code, string message) =>
        new() { ["CorrelationId"] = Guid.NewGuid().ToString(), ["ResultCode"] = code, ["ErrorMessage"] = message };

    static IResult Error(string message, int status) => Results.Json(new { ErrorMessage = message }, statusCode: status);
}

public class Store
{
    public Store(string path)
    {
        var data = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        List<JsonObject> Table(string name) => data[name].AsArray().Select(n => n.AsObject()).ToList();
        Accounts = Table("Accounts");
        Users = Table("Users");
        Access = Table("Access");
        Vehicles = Table("Vehicles");
        CanSupport = Table("CanSupport");
        CanFiles = Table("CanFiles");
        Units = Table("Units");
        TestCases = Table("TestCases");
    }

    public List<JsonObject> Accounts, Users, Access, Vehicles, CanSupport, CanFiles, Units, TestCases;
    public List<JsonObject> Fitments = new(), Locations = new();
    public Dictionary<string, JsonObject> Tokens = new();

    public JsonObject AccountOf(JsonObject user) =>
        Accounts.FirstOrDefault(a => a["AccountId"].ToString() == user["AccountId"]?.ToString());

    public bool HasAccess(JsonObject user, string accessId) =>
        user["Access"]?.AsArray().Any(id => id.ToString() == accessId) == true;

    // A fitment names a unit the server knows, of the product it names; null when it does.
    public JsonObject CheckUnit(JsonObject fitment)
    {
        var unit = Units.FirstOrDefault(u => u["SerialNo"].ToString() == fitment["UnitSerialNo"]?.ToString());
        if (unit == null)
            return Program.Result(1, "Unknown unit");
        if (unit["ProductCode"].ToString() != fitment["ProductCode"]?.ToString())
            return Program.Result(2, "The unit is not of that product");
        return null;
    }
}
