/*
 * Declares one check over a whole set of partial projects, returning a ValidationResult.
 */
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract
{
    interface IMergeValidationRule
    {
        ValidationResult ValidateMerge(IEnumerable<PartialProject> projects);
    }
}
