// Plain stand-in for the Xamarin.Forms.GoogleMaps control. The real one draws through a
// platform map renderer, which is not rebuilt: this one only keeps the map's state.
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.GoogleMaps
{
    public enum MapType
    {
        Street,
        Satellite,
        Hybrid
    }

    public enum PinType
    {
        Place
    }

    public class UiSettings
    {
        public bool MyLocationButtonEnabled { get; set; }
        public bool ZoomControlsEnabled { get; set; }
    }

    public class Map : View
    {
        public UiSettings UiSettings { get; } = new UiSettings();
        public MapType MapType { get; set; }
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public Pin SelectedPin { get; set; }
        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// Here the region is set at once and the animate flag is ignored, where the real map moves
        /// its camera through the platform renderer, which then reports the visible region.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            VisibleRegion = mapSpan;
        }
    }

    public class Pin
    {
        public BitmapDescriptor Icon { get; set; }
        public PinType Type { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
        public int ZIndex { get; set; }
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString()
        {
            return Latitude + "," + Longitude;
        }
    }

    public class BitmapDescriptor
    {
        public string BundleName { get; set; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName)
        {
            return new BitmapDescriptor { BundleName = bundleName };
        }
    }

    public struct Distance
    {
        public double Kilometers { get; private set; }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance { Kilometers = kilometers };
        }
    }

    public class MapSpan
    {
        const double KilometersPerDegree = 40075.017 / 360;

        public Position Center { get; private set; }
        public double LatitudeDegrees { get; private set; }
        public double LongitudeDegrees { get; private set; }

        // The span covers the radius on each side of the centre; a degree of longitude shrinks
        // with the cosine of the latitude.
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = 2 * radius.Kilometers / KilometersPerDegree;
            return new MapSpan
            {
                Center = center,
                LatitudeDegrees = latitudeDegrees,
                LongitudeDegrees = latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180)
            };
        }

        public override string ToString()
        {
            return Center + " +/- " + LatitudeDegrees.ToString("0.####") + "," + LongitudeDegrees.ToString("0.####");
        }
    }
}
