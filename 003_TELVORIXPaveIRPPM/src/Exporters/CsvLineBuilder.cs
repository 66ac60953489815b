/*
 * Builds one delimited text line through chained appends. Every value, whether string, int or
 * double, is followed by the separator given at construction, so a finished line always ends with
 * that separator. ToString returns the text built so far.
 */
using System.Text;

namespace TELVORIX.PaveIR.PPM.Exporters
{
  internal class CsvLineBuilder
  {
    private readonly char _separator;
    private readonly StringBuilder _builder = new StringBuilder();

    public CsvLineBuilder(char separator)
    {
      this._separator = separator;
    }

    public CsvLineBuilder AppendWithSeparator(string text)
    {
      this._builder.Append(text).Append(this._separator);
      return this;
    }

    public CsvLineBuilder AppendWithSeparator(int value)
    {
      this._builder.Append(value).Append(this._separator);
      return this;
    }

    public CsvLineBuilder AppendWithSeparator(double value)
    {
      // The double goes through StringBuilder's default formatting, which follows the current
      // culture and uses no fixed number of decimals.
      _builder.Append(value).Append(this._separator);
      return this;
    }

    public override string ToString()
    {
      return this._builder.ToString();
    }
  }
}
