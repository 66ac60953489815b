/*
 * A list of RenderableRow items, filled once from a given sequence.
 */
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.Views
{
	class RenderableSegment : List<RenderableRow>
	{
		public RenderableSegment(IEnumerable<RenderableRow> rows)
		{
			// Rows keep their enumeration order; a null sequence throws ArgumentNullException.
			this.AddRange(rows);
		}
	}
}
