/*
 * Contract for the colour map window. UpdateSettings pushes the tmin to tmax range, colour scheme
 * and units in one call, and DataMode can be both read and switched.
 */
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Model.Properties;

namespace TELVORIX.PaveIR.PPM.Views.Contract
{
    internal interface IColorMapWindow
    {
        void UpdateSettings(double tmin, double tmax, ColorScheme colorScheme, Units units);
        ColourMapProperties Properties { get; }
        ThicknessMapProperties ThicknessProperties { get; }
        DataMode DataMode { get; set; }
    }
}
