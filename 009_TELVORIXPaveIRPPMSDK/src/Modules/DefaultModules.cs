/*
 * Ten module identifiers, numbered implicitly from zero in declaration order.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
  public enum DefaultModules
  {
    PavedArea,
    ScreedWidthDiagram,
    SingleIrSensorsDiagram,
    Speed,
    ThicknessDiagram,
    Tempfrequency,
    QualityFactorDiagram,
    Weather,
    TimeDiagram,
    PaverStops,
  }
}
