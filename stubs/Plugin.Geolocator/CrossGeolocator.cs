// Stand-in for Plugin.Geolocator: the device's location is Position, set by the host.
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static GeolocatorImplementation Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation
    {
        /// <summary>The device side: where the phone is (null: no fix).</summary>
        public Position Position { get; set; } = new Position();

        public double DesiredAccuracy { get; set; }
        public bool IsGeolocationAvailable { get; set; } = true;
        public bool IsGeolocationEnabled { get; set; } = true;

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(Position);

        public Task<Position> GetPositionAsync(TimeSpan timeout) => Task.FromResult(Position);
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
