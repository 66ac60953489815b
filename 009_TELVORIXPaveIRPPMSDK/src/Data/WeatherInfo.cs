/*
 * An immutable weather reading taken at a distance, time and position along the profile, usable
 * through IHasDistance like paver stops and stations.
 */
using System;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class WeatherInfo : IHasDistance
    {
        readonly double humidity;
        readonly double pressure;
        readonly double temperature;
        readonly double windSpeed;
        readonly double distance;
        readonly DateTime timeStamp;
        readonly GeoCoordinate location;

        public double Humidity
        {
            get { return humidity; }
        }

        public double Pressure
        {
            get { return pressure; }
        }

        public double Temperature
        {
            get { return temperature; }
        }

        public double WindSpeed
        {
            get { return windSpeed; }
        }

        public double Distance
        {
            get { return distance; }
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public GeoCoordinate Location
        {
            get { return location; }
        }

        /// <summary>
        /// The arguments run humidity, pressure, temperature, wind speed, distance, time and
        /// location. None of them are validated, and the units are whatever the caller supplies.
        /// </summary>
        public WeatherInfo(double hmdt, double prsr, double tmp, double wnspd, double dist, DateTime time, GeoCoordinate loc)
        {
            humidity = hmdt;
            pressure = prsr;
            temperature = tmp;
            windSpeed = wnspd;
            distance = dist;
            timeStamp = time;
            location = loc;
        }
    }
}
