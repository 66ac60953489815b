/*
 * Callback taking typed analysis data, a validity flag and data access.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
  public delegate void AnalysisFinishedDelegate<AnalysisDataType>(AnalysisDataType data, bool validResult, IDataAccess dataAccess);
}
