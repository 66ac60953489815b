/*
 * Rejects a merge when the projects' log files report more than one device ID.
 */
using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business.MergeRules
{
    class SamePaverRule : IMergeValidationRule
    {
        public ValidationResult ValidateMerge(IEnumerable<PartialProject> projects)
        {
            // Log files not implementing ILogfileV6 are skipped, and grouping by DeviceID then
            // taking each key yields each distinct ID once.
            var paverIds = projects.Select(p => p.LogFile).OfType<ILogfileV6>()
                .GroupBy(l => l.DeviceID)
                .Select(g => g.Key);

            // Zero or one ID passes, while IDs 4 and 7 fail with a message listing 4, 7.
            if (1 < paverIds.Count())
            {
                var msg = string.Join(", ", paverIds);
                return new ValidationResult("Projects where not done by the same paver: " + msg);
            }
            else
            {
                return ValidationResult.Ok;
            }
        }
    }
}
