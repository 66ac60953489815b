namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    // represents a description of a specific error pattern, i.e. the 'conditions'
    // that indicate a problem on the surface

    public class ErrorPattern : IHasDistance
    {
        public double Distance
        {
            get;
            private set;
        }

        public double Quality
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// Distance is what IHasDistance exposes; all values are fixed once the object is
        /// constructed.
        /// </summary>
        public ErrorPattern(double distance, double quality, string name, string description)
        {
            this.Distance = distance;
            this.Quality = quality;
            this.Name = name;
            this.Description = description;
        }

        /// <summary>
        /// A recognized pattern: its result text serves as both name and description.
        /// </summary>
        public ErrorPattern(double distance, double quality, string description)
            : this(distance, quality, description, description)
        {
        }
    }
}
