using System;

namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
    public class TsiAnalyserSettings
    {
        /// <summary>
        /// Spacing between neighbouring sensors; it is the divisor for the slopes, so it must not
        /// be 0.
        /// </summary>
        public double SensorDistance { get; set; } = 0.25;

        /// <summary>
        /// Value zu vergleichen in Abhängigkeit der Einstellung IgnoreDataWithinPaverstop = true
        /// </summary>
        public TimeSpan PaverStopDuration { get; set; } = new TimeSpan(0, 1, 0); //1min

        /// <summary>
        /// Wenn IgnoreDataWithinPaverstop = true, dann werden entsprechend Datenpunkte zwei Fuß (0,6096 m) vor dem Paverstopp ignoriert
        /// </summary>
        public double DistanceIgnoredBeforePaverStop { get; set; } = 0.6096;

        /// <summary>
        /// Wenn IgnoreDataWithinPaverstop = true, dann werden entsprechend Datenpunkte acht Fuß (2,4384 m) nach dem Paverstopp ignoriert
        /// </summary>
        public double DistanceIgnoredAfterPaverStop { get; set; } = 2.4384;

        /// <summary>
        /// Wenn true, werden alle Datenpunkte im Umfang von DistanceIgnoredBeforePaverStop zu DistanceIgnoredAfterPaverStop gefiltert.
        /// Nötig um sog. Peaks im Verdichtungsintervall zu vermeiden
        /// </summary>
        public bool IgnoreDataWithinPaverstops { get; set; } = true;

        public SeverityRange TsvIndexSeverity { get; set; } = new SeverityRange(10, 25);

        public SeverityRange StdDevSeverity { get; set; } = new SeverityRange(2.5, 5);

        public SeverityRange ThermalSegregationIndexSeverity { get; set; } = new SeverityRange(30, 70);

        /// <summary>
        /// Percentage(0-100) of the influence of the Standard Deviation
        /// on the Thermal Segregation Index
        /// The rest will be added by the TsvIndex.
        /// </summary>
        public double StdDevContributionPercentage { get; set; } = 50;

        /// <summary>
        /// Default-Temperature is 120°C, but we decided by considering assumptions re TTT paper to go with ~82°C.
        /// </summary>
        public double MinTemperature { get; set; } = 82.0;

        /// <summary>
        /// Percentage(0-100) of highest Temperatures which should be ignored
        /// </summary>
        public double HighestIgnoredTemperaturesPercentage { get; set; } = 1.5;

        /// <summary>
        /// Percentage(0-100) of lowest Temperatures which should be ignored
        /// </summary>
        public double LowestIgnoredTemperaturesPercentage { get; set; } = 1.0;
    }
}
