namespace TELVORIX.PaveIR.PPM.ProjectMerger.Data
{
    /// <summary>
    /// Outcome of a merge rule: valid without message, or invalid with the reason.
    /// </summary>
    class ValidationResult
    {
        public static readonly ValidationResult Ok = new ValidationResult(null);

        public ValidationResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public bool IsValid => ErrorMessage == null;
        public string ErrorMessage { get; }
    }
}
