/*
 * Checks static helpers and settings with no server: the distance formula, the battery icon and
 * counts set up by CarPlacement, and the address and key picked for each location. The attribute
 * makes the whole test assembly run one test at a time, since its tests share static state and
 * environment variables.
 */
using System;
using IxnoRa;
using Xunit;
using Location = Taldaria.Enums.Security.location;
using Security = Taldaria.Settings.Security;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Theory]
    [InlineData('K', 111.19)]
    [InlineData('N', 60.00)]
    [InlineData('M', 69.09)]
    public void DistanceCalcGivesOneDegreeOfLatitudeInEachUnit(char unit, double expected)
    {
        // One degree of latitude at a fixed longitude gives 111.19 km, 60 nautical miles or 69.09
        // miles, checked to two decimals.
        Assert.Equal(expected, Shared.distanceCalc(10, 20, 11, 20, unit), 2);
    }

    [Theory]
    [InlineData("FINE", "batterygood.png", 0)]
    [InlineData("LOW", "batterylow.png", 1)]
    [InlineData("DISCONNECTED", "batterynone.png", 2)]
    [InlineData("DEAD", "batterydead.png", 3)]
    [InlineData("CHARGING", null, -1)]
    public void CarPlacementSetsTheBatteryIconAndCountsItsStatus(string status, string icon, int index)
    {
        // Totals is static and adds up across placements, so it is reset before each case.
        Shared.totals = new int[5];

        var car = new CarPlacement(7, "Demo", "S1 - 123456", "2019", "Ford", "Ranger", "White", status, "1h", -33.9, 18.4);

        Assert.Equal(icon, car.batticon);
        var expected = new int[5];
        if (index >= 0)
            expected[index] = 1;
        // Index 4 counts every car, including CHARGING, which gets no icon and no status slot.
        expected[4] = 1;
        Assert.Equal(expected, Shared.totals);
    }

    [Fact]
    public void SecurityGivesTheAddressAndKeyOfEachLocation()
    {
        Security.Location = Location.Australia;
        Assert.Equal(("https://devapi.fleet-one.example", "YOUR_API_KEY_AUSTRALIA"), (Security.Dom, Security.APIString));
        Security.Location = Location.USA;
        Assert.Equal(("https://api.fleet-two.example", "YOUR_API_KEY_USA"), (Security.Dom, Security.APIString));
        Security.Location = Location.Test;
        Assert.Equal("YOUR_API_KEY_TEST", Security.APIString);

        Security.Location = Location.Default;
        Assert.Throws<FormatException>(() => Security.Dom);
        Assert.Throws<FormatException>(() => Security.APIString);
        // Sets Test again so that later tests in the same process keep using the test server.
        Security.Location = Location.Test;
    }
}
