/*
 * Calls the Taldaria data classes directly as a library against the test server, and checks both
 * the returned values and the side effects. LogIn stores the server's token in Security.AuthToken,
 * which the later calls use. Results land in static settings classes such as Settings.Account and
 * Settings.User, in cache files read back through FileSystem, or in the server's Store
 * collections, which the tests inspect. Some tests also check what the calls do on failure: queued
 * saves, missing files, unknown tokens and an unreachable server.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Taldaria.Data;
using Taldaria.Helpers;
using Taldaria.Objects;
using Taldaria.Settings;
using Xunit;
using Account = Taldaria.Data.Account;
using Security = Taldaria.Settings.Security;
using User = Taldaria.Data.User;
using Vehicle = Taldaria.Data.Vehicle;

/// <summary>Taldaria called as a library, against TrackingServer.</summary>
public class LibraryTests : Backend
{
    /// <summary>
    /// Takes UserToken out of the JSON login answer. A failed login leaves the field missing, so
    /// the token becomes null.
    /// </summary>
    static async Task LogIn(string user, string password = null)
    {
        string answer = await Login.PostLogin(user, password ?? user + "-pass");
        Security.AuthToken = (string)JObject.Parse(answer)["UserToken"];
    }

    /// <summary>
    /// The fitment calls return raw JSON text, so this parses it to read ResultCode.
    /// </summary>
    static JObject Body(string json) => JObject.Parse(json);

    [Fact]
    public async Task LoginLoadsTheAccountAndSavesItsVerificationCode()
    {
        await LogIn("battlow");
        Assert.NotNull(Security.AuthToken);

        await Account.GetAccount();
        Assert.Equal("South Motors", Taldaria.Settings.Account.CurrentAccount.AccountName);

        Assert.True(await Account.SaveVerificationCode("4711"));
        // Reads the account again so the code is shown to be saved on the server, not only held
        // locally.
        await Account.GetAccount();
        Assert.Equal("4711", Taldaria.Settings.Account.CurrentAccount.VerificationCode);
    }

    [Fact]
    public async Task UserCallsFillTheSettingsAndListTheAccount()
    {
        await LogIn("sales");

        // Loads user id 2 into UserInfo even while logged in as sales.
        await User.GetUserInfo(2);
        Assert.Equal("battall", Taldaria.Settings.User.UserInfo.UserName);

        // This one call fills three settings: AccountName with its "Account: " prefix, UserType
        // and CanAccessDealers.
        await User.GetUserType();
        Assert.Equal(("Account: North Motors", "sales", true), (Taldaria.Settings.Account.AccountName, Taldaria.Settings.User.UserType, Taldaria.Settings.User.CanAccessDealers));

        Assert.Equal(new[] { "sales", "battall", "fitter" }, (await User.GetUserList()).Select(u => u.UserName));

        Assert.True(await User.GetAccess(2));
        Assert.False(await User.GetAccess(3));
        Assert.True(await Taldaria.Data.Security.GetVerifyAccess(1));
    }

    [Fact]
    public async Task RegisteredUserLogsInOnceAuthenticated()
    {
        // An email that is already registered gives ResultCode 1 and a message. A new one gives 0,
        // but that user gets no token until GetAuthenticateUser is called with the AuthCode kept
        // in the server store.
        var taken = await User.PostRegisterUser("sales@north.example", "Sam", "Again", "0820000009", "pw");
        Assert.Equal(1, taken.ResultCode);
        Assert.Contains("already in use", taken.ErrorMessage);

        Assert.Equal(0, (await User.PostRegisterUser("nia+fleet@north.example", "Nia", "New", "0820000010", "new-pass")).ResultCode);
        Assert.DoesNotContain("UserToken", await Login.PostLogin("nia+fleet@north.example", "new-pass"));

        string code = Store.Users.Single(u => u["Email"].ToString() == "nia+fleet@north.example")["AuthCode"].ToString();
        Assert.True(await User.GetAuthenticateUser("nia+fleet@north.example", code));
        Assert.Contains("UserToken", await Login.PostLogin("nia+fleet@north.example", "new-pass"));
    }

    [Fact]
    public async Task SaveUserUpdatesTheUserAndItsPassword()
    {
        await LogIn("battall");
        await User.GetUserInfo(2);
        var user = Taldaria.Settings.User.UserInfo;
        // Changes one field and the password together; logging in again with the new password and
        // reloading shows that both were saved.
        user.FirstName = "Alexa";

        Assert.True(await User.SaveUser(user, "new pass"));

        await LogIn("battall", "new pass");
        await User.GetUserInfo(2);
        Assert.Equal("Alexa", Taldaria.Settings.User.UserInfo.FirstName);
    }

    [Fact]
    public async Task VehicleCallsFilterDecodeAndCacheTheCustomerVehicles()
    {
        await LogIn("sales");
        // With no arguments, GetCanFilter uses the make and model in these settings; the explicit
        // calls below pass their own values instead.
        Taldaria.Settings.Vehicle.Make = "Toyota";
        Taldaria.Settings.Vehicle.Model = "Hilux";
        Assert.Equal(new[] { 101, 102 }, (await Vehicle.GetCanFilter()).Select(c => c.VehicleId));
        Assert.Equal(103, Assert.Single(await Vehicle.GetCanFilter("2020", "Ford", "Ranger")).VehicleId);
        Assert.Equal(101, Assert.Single(await Vehicle.GetCanFilter("", "Toyota", "Hilux")).VehicleId);

        // Decodes a VIN into make, model and year.
        Assert.Equal(("Ford", "Ranger", "2020"), await Vehicle.GetVehicleDetails("MPBUMFF50LX022222") is var basic ? (basic.Make, basic.Model, basic.Year) : default);
        Assert.Equal("can/toyota-hilux-2019.bin", await Vehicle.GetCanFile(101));

        // Mode "ALL" with id 0 returns all six vehicles and also writes them to the named cache
        // file, in the same order. An id of 12 narrows the result to one vehicle.
        var vehicles = await Vehicle.GetCustomerVehicle("ALL", 0, "vehicles.xml");
        Assert.Equal(6, vehicles.Count);
        var cached = (List<ResponseVehicle>)await FileSystem.GetLocalText(typeof(List<ResponseVehicle>), "vehicles.xml");
        Assert.Equal(vehicles.Select(v => v.VinNo), cached.Select(v => v.VinNo));
        Assert.Equal("Ranger", Assert.Single(await Vehicle.GetCustomerVehicle("ALL", 12, "vehicle.xml")).Model);
    }

    [Fact]
    public async Task SaveLocationReachesTheServerOrIsQueued()
    {
        await LogIn("sales");
        // A location can be saved by vehicle id or by unit serial, and U1002 is stored under
        // vehicle 12. Messages with & and # reach the server intact.
        Assert.True(await Vehicle.SaveLocation(11, -33.5, 18.25, "moved & parked", false, "locations.xml"));
        Assert.True(await Vehicle.SaveLocation("U1002", -33.75, 18.5, "at gate #2", false, "locations.xml"));
        Assert.Equal(new[] { (11, -33.5, 18.25, "moved & parked"), (12, -33.75, 18.5, "at gate #2") },
            Store.Locations.Select(l => ((int)l["VehicleId"], (double)l["Latitude"], (double)l["Longitude"], l["Message"].ToString())));

        // When the last flag is true, the save goes to the queue file instead of the server, so
        // the store keeps two entries. An id save queues an empty SerialNo, and a serial save
        // queues id 0.
        Assert.True(await Vehicle.SaveLocation(13, -34.0, 18.0, "offline", true, "queue.xml"));
        Assert.True(await Vehicle.SaveLocation("U1004", -34.5, 18.5, "offline", true, "queue.xml"));
        var queued = (List<LocationSave>)await FileSystem.GetLocalText(typeof(List<LocationSave>), "queue.xml");
        Assert.Equal(new[] { (13, "", -34.0), (0, "U1004", -34.5) }, queued.Select(l => (l.AccountVehicleId, l.SerialNo, l.Latitude)));
        Assert.Equal(2, Store.Locations.Count);
    }

    [Fact]
    public async Task HardwareVersionsAreKeptInTheEncryptedCache()
    {
        // Gives -1 before any cache file exists, but 0 for an unknown serial once the file exists.
        Assert.Equal(-1, await Unit.GetHardwareVersion("U1001", "units.xml"));

        Assert.True(await Unit.SaveHardwareVersion("U1001", 3, "units.xml"));
        Assert.True(await Unit.SaveHardwareVersion("U1002", 5, "units.xml"));
        // Saving the same serial again replaces its value, so U1001 ends at 4, not 3.
        Assert.True(await Unit.SaveHardwareVersion("U1001", 4, "units.xml"));

        Assert.Equal((4, 5, 0), (await Unit.GetHardwareVersion("U1001", "units.xml"), await Unit.GetHardwareVersion("U1002", "units.xml"), await Unit.GetHardwareVersion("U9999", "units.xml")));
        // Cache files live in a cache folder under local storage, and the serial does not appear
        // in the stored text.
        string stored = File.ReadAllText(Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "cache", "units.xml"));
        Assert.DoesNotContain("U1001", stored);
    }

    [Fact]
    public async Task FitmentsAreSavedAndValidatedAgainstTheUnits()
    {
        await LogIn("fitter");
        const string save = "/api/fitments/dev/001/savefitment", repair = "/api/fitments/dev/001/repairvalidation";
        var fitted = new RequestFitment { UnitSerialNo = "U1001", ProductCode = "TRK-100", VehicleVin = "AHTFR22G106011111" };

        // RepairValidation gives 3 before the unit is fitted and 0 after SaveFitmentMethod. Saving
        // without a VIN gives 2, and the unknown serial U0000 gives 1.
        Assert.Equal(3, (int)Body(await Fitments.RepairValidation(repair, fitted))["ResultCode"]);
        Assert.Equal(0, (int)Body(await Fitments.SaveFitmentMethod(save, fitted))["ResultCode"]);
        Assert.Equal(0, (int)Body(await Fitments.RepairValidation(repair, fitted))["ResultCode"]);
        Assert.Equal(2, (int)Body(await Fitments.SaveFitmentMethod(save, new RequestFitment { UnitSerialNo = "U1002", ProductCode = "TRK-100" }))["ResultCode"]);
        Assert.Equal(1, (int)Body(await Fitments.SaveFitmentMethod(save, new RequestFitment { UnitSerialNo = "U0000" }))["ResultCode"]);

        Assert.Equal(new[] { "Power", "GPS" }, (await Products.GetFitmentTestCase(1)).Select(t => t.Name));
    }

    [Fact]
    public void SettingsSavePersistsSuffixesKeysAndClearsOnLogOff()
    {
        // Once ConstValue is "_2", Username reads and writes the "username_2" key, so it reads ""
        // at first and both keys end up in settings.json.
        SettingsSave.Username = "sales";
        SettingsSave.ConstValue = "_2";
        Assert.Equal("_2", SettingsSave.ConstValue);
        Assert.Equal("", SettingsSave.Username);
        SettingsSave.Username = "battall";
        SettingsSave.DeviceToken = "token";
        string file = File.ReadAllText(Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "settings.json"));
        Assert.Contains("\"username\":\"sales\"", file);
        Assert.Contains("\"username_2\":\"battall\"", file);

        Security.AuthToken = "token";
        Taldaria.Settings.User.UserType = "sales";
        Taldaria.Settings.Account.CurrentAccount = new Taldaria.Objects.Account();
        // LogOffClear sets the user name, device token and user type to "", and the token and
        // current account to null.
        SettingsSave.LogOffClear();

        Assert.Equal(("", "", null, "", null), (SettingsSave.Username, SettingsSave.DeviceToken, Security.AuthToken, Taldaria.Settings.User.UserType, Taldaria.Settings.Account.CurrentAccount));
    }

    [Fact]
    public async Task ErrorPathsTheCallsRestOn()
    {
        // A name resolution failure and a time-out count as network issues, but a refused
        // connection does not.
        Assert.True(Web.NetworkIssue("Error: NameResolutionFailure"));
        Assert.True(Web.NetworkIssue("The request timed out"));
        Assert.False(Web.NetworkIssue("Connection refused"));
        Assert.Throws<System.NullReferenceException>(() => Web.NetworkIssue(null));

        // Reading a cache file that was never written throws an IOException or a type derived from
        // it.
        await Assert.ThrowsAnyAsync<IOException>(() => FileSystem.GetLocalText(typeof(List<LocationSave>), "missing.xml"));

        Security.AuthToken = "unknown";
        Assert.False(await User.GetAccess(1));

        // Nothing answers on port 1, so the check returns false and sets a global error message.
        // Dispose clears this variable, and the next test's Backend sets it again.
        System.Environment.SetEnvironmentVariable("TALDARIA_TEST_DOM", "http://127.0.0.1:1");
        Assert.False(await Taldaria.Data.Security.GetVerifyAccess(1));
        Assert.NotNull(Error.GlobalErrorMessage);
    }
}
