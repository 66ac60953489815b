/*
 * Copies a sample row and gives the copy a new index.
 */
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Domain.Contract
{
    interface ISampleRowCloner
    {
        ISampleRow Clone(ISampleRow row, int newIndex);
    }
}
