/*
 * Contract for extractors that are fed one profile row at a time, together with the project
 * metadata.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors
{
    internal interface IProfileCharacteristicExtractor
    {
        void ExtractCharacteristic(ProfileRow row, ProjectMetaInformation meta);
    }
}
