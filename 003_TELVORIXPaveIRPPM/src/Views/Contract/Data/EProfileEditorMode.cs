/*
 * Profile editing modes; Normal, value 0, is the default.
 */
namespace TELVORIX.PaveIR.PPM.Views.Contract.Data
{
    public enum EProfileEditorMode
    {
        Normal,
        Marker,                
        Ignore,
        Measure
    }
}
