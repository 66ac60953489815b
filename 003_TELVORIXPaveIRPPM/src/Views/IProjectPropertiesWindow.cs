/*
 * Contract for the project properties window. The caller sets a ProjectMetaInformationProperties
 * object and passes the computed metrics through SetMetrics: project duration, paver stop time,
 * average speed and last sample time.
 */
using System;
using System.Device.Location;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Views.Properties;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.UnitConversion;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using NLog;
using Ninject;
using TELVORIX.PaveIR.PPM.Views.GeoCoordinateInput;

namespace TELVORIX.PaveIR.PPM.Views
{
    internal interface IProjectPropertiesWindow
    {
        ProjectMetaInformationProperties Properties { get; set; }
        void SetMetrics(TimeSpan projectDuration, TimeSpan paverTotalStopTime, double paverAverageSpeed, DateTime lastSampleTime);

    }
}
