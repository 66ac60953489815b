/*
 * Three severity levels, Low through Severe, for the result entry's category columns.
 */
namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
	public enum SegregationCategory
	{
		Low,
		Moderate,
		Severe
	}
}
