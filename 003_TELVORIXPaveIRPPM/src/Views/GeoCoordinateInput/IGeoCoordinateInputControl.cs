/*
 * Contract for one coordinate format's input control, exposed as a hostable Control, with
 * validation.
 */
using System.Device.Location;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views.GeoCoordinateInput
{
    internal interface IGeoCoordinateInputControl
    {
        GeoCoordinate EnteredLocation { get; }
        Control AsControl { get; }
        string CoordinateTypeNameId { get; }
        bool ValidateInput();
    }
}
