/*
 * Drives the app end to end through Phone, which takes text commands such as type, tap, select,
 * toggle and back, and renders the page it shows as text through Screen(). Each test gets a fresh
 * server and settings folder from the Backend base. After the page actions, the tests read static
 * state in Shared and SettingsSave. The assembly attribute in RuleTests runs the tests one at a
 * time, and these shared statics depend on that.
 */
using System.Linq;
using IxnoRa;
using PhoneHost;
using Taldaria.Settings;
using Xunit;

/// <summary>The app's jobs, driven through the phone stand-in against TrackingServer.</summary>
public class AppTests : Backend
{
    /// <summary>
    /// Returns the phone once LOG IN is tapped, whether or not the login worked, so callers check
    /// Shown or Screen to tell success from failure.
    /// </summary>
    static Phone LoggedIn(string user, string password = null)
    {
        var phone = new Phone();
        phone.Run("type txtUserName " + user);
        // A null password falls back to the user name plus "-pass", so "sales" logs in with
        // "sales-pass", while passing "wrong" skips that default.
        phone.Run("type txtPassword " + (password ?? user + "-pass"));
        phone.Run("tap LOG IN");
        return phone;
    }

    [Fact]
    public void SalesUserLogsInToTheMenuAndIsRemembered()
    {
        var phone = LoggedIn("sales");

        Assert.IsType<MenuList>(phone.Shown);
        Assert.Contains("Account: North Motors", phone.Screen());
        // A second, new Phone shows the remembered user name, but its password field holds only
        // its placeholder.
        string next = new Phone().Screen();
        Assert.Contains("txtUserName: sales", next);
        Assert.Contains("txtPassword: (Password)", next);
    }

    [Fact]
    public void WrongPasswordAlertsLoginFailed()
    {
        var phone = LoggedIn("sales", "wrong");

        Assert.Contains("ALERT Error: Login Failed.", phone.Screen());
        Assert.IsType<LoginPage>(phone.Shown);
    }

    [Fact]
    public void RefusedUserTypeAlertsAndForgetsTheLogin()
    {
        // Logs in as sales first so a user name is saved, which lets the next assert show that the
        // refused login clears it to "".
        LoggedIn("sales");
        var phone = LoggedIn("fitter");

        Assert.Contains("ALERT Error: User does not have access", phone.Screen());
        Assert.Equal("", SettingsSave.Username);
        Assert.Contains("txtUserName: (Username)", new Phone().Screen());
    }

    [Fact]
    public void ListAllVehiclesShowsRowsCountsPinsAndFilters()
    {
        var phone = LoggedIn("sales");
        phone.Run("tap LIST ALL VEHICLES");
        string screen = phone.Screen();

        // The vehicle at 0,0 is left out; the CHARGING one counts only under ALL.
        Assert.Contains("0. 2h | N101 - 011111 | 2019 Toyota Hilux White | batterygood.png", screen);
        // The newline right after the colour shows that this row prints no battery icon name.
        Assert.Contains("4. 10m | N105 - 055555 | 2017 Nissan Navara Black\n", screen);
        Assert.DoesNotContain("N106", screen);
        // Shared.totals holds FINE, LOW, DISCONNECTED, DEAD, then all at index 4. Read in the
        // order 4,0,1,3,2, it gives five listed vehicles and one of each status.
        Assert.Equal(new[] { 5, 1, 1, 1, 1 }, new[] { 4, 0, 1, 3, 2 }.Select(i => Shared.totals[i]));
        Assert.Contains("pin 1d | N102 - 022222 / 2020 Ford Ranger Blue @ -33.95,18.47", screen);
        // The region centre is the midpoint of the bounds checked below: (-33.8 + -34.0)/2 = -33.9
        // and (18.7 + 18.42)/2 = 18.56.
        Assert.Contains("region -33.9,18.56", screen);
        Assert.Equal((-33.8, -34.0, 18.7, 18.42), (Shared.upperlat, Shared.lowerlat, Shared.upperlon, Shared.lowerlon));

        // The LOW filter leaves a single row, renumbered from 0, and a single map pin.
        phone.Run("tap btnLow");
        screen = phone.Screen();
        Assert.Contains("0. 1d | N102 - 022222", screen);
        Assert.DoesNotContain("1. ", screen);
        Assert.Single(screen.Split('\n'), line => line.Contains("pin "));

        phone.Run("tap btnAll");
        // After going back to all vehicles, the pin for the row picked by select 2 is marked
        // "(selected)".
        phone.Run("select 2");
        Assert.Contains("pin 5d | N103 - 033333 / 2018 Toyota Corolla Silver @ -33.9,18.6 (selected)", phone.Screen());

        phone.Run("tap btnMapLayer");
        phone.Run("tap Satellite");
        // The down arrow hides the list rows, and the Satellite layer picked before it stays set.
        phone.Run("tap btnDownArrow");
        screen = phone.Screen();
        Assert.Contains("Map Satellite", screen);
        Assert.DoesNotContain("0. 2h", screen);

        phone.Run("tap btnBack");
        Assert.IsType<MenuList>(phone.Shown);
    }

    [Fact]
    public void VehiclesSearchNarrowsWidensAndClears()
    {
        var phone = LoggedIn("sales");
        phone.Run("tap VEHICLES SEARCH");
        // The lower-case make still matches Toyota rows, and the filter leaves only one of them.
        phone.Run("type txtMake toyota");
        phone.Run("tap APPLY");
        string screen = phone.Screen();
        Assert.Contains("1. 5d | N103", screen);
        Assert.DoesNotContain("2. ", screen);

        phone.Run("back");
        // With the search-all switch on, the same make also returns a vehicle with an S stock
        // number.
        phone.Run("toggle swcSearchAll");
        phone.Run("tap APPLY");
        Assert.Contains("2. 4h | S201 - 077777 | 2021 Toyota Hilux Grey", phone.Screen());

        phone.Run("back");
        // CLEAR puts the make field back to its placeholder and turns the switch off.
        phone.Run("tap CLEAR");
        screen = phone.Screen();
        Assert.Contains("txtMake: (ENTER MAKE)", screen);
        Assert.Contains("swcSearchAll: off", screen);
    }

    [Fact]
    public void BatteryStatusTapsSetTheHeader()
    {
        var phone = LoggedIn("battlow");
        phone.Run("tap BATTERY STATUS");
        foreach (var (button, header) in new[] { ("btnLow", "BATTERY LOW"), ("btnDead", "BATTERY DEAD"), ("btnNone", "BATTERY DISCONNECTED") })
        {
            phone.Run("tap " + button);
            // Each button sets a header line that is indented by two spaces and ends the line.
            Assert.Contains("  " + header + "\n", phone.Screen());
        }

        phone.Run("back");
        Assert.IsType<MenuList>(phone.Shown);
    }

    [Fact]
    public void SideMenuLogOffForgetsTheLoginAndShowsLoginPage()
    {
        var phone = LoggedIn("battall");
        phone.Run("tap Menu");
        Assert.Contains("1. Log Off", phone.Screen());

        phone.Run("select 1");

        Assert.IsType<LoginPage>(phone.Shown);
        Assert.Equal("", SettingsSave.Username);
        Assert.Contains("txtUserName: (Username)", phone.Screen());
    }

    [Fact]
    public void GetInfoListSearchFindsByVinAndStockNumber()
    {
        LoggedIn("battdead");

        // The first argument matches part of a VIN and the second a stock number, whatever its
        // case ("s201" finds S201).
        Assert.Equal("S202 - 088888", Assert.Single(Shared.GetInfoListSearch("GP088", "")).stocktitle);
        Assert.Equal(21, Assert.Single(Shared.GetInfoListSearch("", "s201")).Vehicleid);

        // A vehicle added straight to the server store after login is still found, and its
        // stocktitle shows the stock number, " - " and then the four-character VIN in full.
        Store.Vehicles.Add(System.Text.Json.Nodes.JsonNode.Parse("""{ "VehicleId": 23, "AccountId": 2, "StockNo": "S203", "VinNo": "KR12", "CustomVehicleDescription": "", "Year": "2015", "Make": "Kia", "Model": "Rio", "Colour": "Red", "UserDescription": "FINE", "LastSeen": "1h", "Latitude": -26.3, "Longitude": 28.2 }""").AsObject());
        Assert.Equal("S203 - KR12", Assert.Single(Shared.GetInfoListSearch("", "S203")).stocktitle);
    }
}
