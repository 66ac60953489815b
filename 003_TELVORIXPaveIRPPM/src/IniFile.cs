/*
 * Keeps settings as key=value lines grouped under [Section] headers in Settings.ini beside the
 * program, shared through one lazily created instance. WriteString reads the whole file into
 * per-section lists, edits or appends the key, then rewrites the file. ReadString scans line by
 * line for the first matching key. The typed Read and Write wrappers turn values into strings,
 * with numbers in en-us culture, and check m_IsLastOperationValid, which ReadString sets, to tell
 * a found key from a missing one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TELVORIX.PaveIR.PPM
{
	public class IniFile
	{
		private static IniFile m_Instance;

		public string m_FileName;

		/// <summary>
		/// Set by ReadString only: true when its last call found the key. The typed readers check
		/// it right after calling ReadString.
		/// </summary>
		public bool m_IsLastOperationValid;

		public IniFile()
		{
			// The file is created empty when absent, so later StreamReader calls always have a
			// file to open.
			this.m_FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini");
			if (!File.Exists(this.m_FileName))
			{
				File.Create(this.m_FileName).Close();
			}
		}

		public static IniFile GetInstance()
		{
			if (IniFile.m_Instance == null)
			{
				IniFile.m_Instance = new IniFile();
			}
			return IniFile.m_Instance;
		}

		public bool IsLastOperationValid()
		{
			return this.m_IsLastOperationValid;
		}

		public void WriteString(string Section, string Key, string Value)
		{
			// Each inner list holds a section name at index 0, followed by that section's raw
			// lines in file order.
			List<List<string>> strs = new List<List<string>>();
			List<string> leadingLines = new List<string>();
			StreamReader streamReader = new StreamReader(this.m_FileName);
			while (true)
			{
				string str = streamReader.ReadLine();
				string str1 = str;
				if (str == null)
				{
					break;
				}
				// A header must both start with '[' and end with ']'; a header with surrounding
				// spaces is treated as an ordinary line.
				if (!str1.StartsWith("[") || !str1.EndsWith("]"))
				{
					int count = strs.Count - 1;
					// A line before any section header has no group to join, so it is kept apart
					// and written back first.
					if (count < 0)
					{
						leadingLines.Add(str1);
					}
					else
					{
						strs[count].Add(str1);
					}
				}
				else
				{
					strs.Add(new List<string>());
					int num = strs.Count - 1;
					strs[num].Add(str1.Substring(1, str1.Length - 2));
				}
			}
			streamReader.Close();
			bool flag = false;
			bool keyFound = false;
			for (int i = 0; i < strs.Count; i++)
			{
				// Every section with this name is updated, so a section name that appears twice
				// gets the key in each copy.
				if (strs[i][0] == Section)
				{
					flag = true;
					keyFound = false;
					for (int j = 1; j < strs[i].Count; j++)
					{
						string[] strArrays = strs[i][j].Split(new char[] { '=' });
						// Only lines that split into exactly two parts can match, and the key is
						// compared without trimming. For example, 'A=1' matches Key 'A', but 'A =
						// 1' or 'A=x=y' does not, and in that case a new line is appended.
						if (strArrays.Length == 2 && strArrays[0] == Key)
						{
							strs[i][j] = Key + "=" + Value;
							keyFound = true;
							// Setting j past the end stops the search after the first match.
							j = strs[i].Count;
						}
					}
					if (!keyFound)
					{
						strs[i].Add(Key + "=" + Value);
					}
				}
			}
			// An unknown section is appended at the end of the file, holding only this key.
			if (!flag)
			{
				strs.Add(new List<string>());
				int count1 = strs.Count - 1;
				strs[count1].Add(Section);
				strs[count1].Add(Key + "=" + Value);
			}
			// The writer truncates the file, then writes the leading lines first and each header
			// with its lines after them, so blank and // lines inside sections are kept.
			StreamWriter streamWriter = new StreamWriter(this.m_FileName);
			foreach (string leadingLine in leadingLines)
			{
				streamWriter.WriteLine(leadingLine);
			}
			for (int k = 0; k < strs.Count; k++)
			{
				streamWriter.WriteLine("[" + strs[k][0] + "]");
				for (int l = 1; l < strs[k].Count; l++)
				{
					streamWriter.WriteLine(strs[k][l]);
				}
			}
			streamWriter.Close();
		}

		public string ReadString(string Section, string Key)
		{
			this.m_IsLastOperationValid = false;
			// "0" is returned when the key is missing; callers must read m_IsLastOperationValid to
			// tell this apart from a stored 0.
			string str = "0";
			bool flag = false;
			StreamReader streamReader = new StreamReader(this.m_FileName);
			while (true)
			{
				string str1 = streamReader.ReadLine();
				string str2 = str1;
				if (str1 == null)
				{
					break;
				}
				// Lines starting with // are skipped here, although WriteString keeps them in
				// place.
				if (!str2.StartsWith("//"))
				{
					if (!str2.StartsWith("[") || !str2.EndsWith("]"))
					{
						if (flag)
						{
							string[] strArrays = str2.Split(new char[] { '=' });
							if (strArrays.Length == 2 && strArrays[0] == Key)
							{
								this.m_IsLastOperationValid = true;
								str = strArrays[1];
								break;
							}
						}
					}
					else
					{
						// Each header switches the search on or off, so the key is looked for in
						// every section of that name until the first hit.
						flag = (str2 == string.Concat("[", Section, "]") ? true : false);
					}
				}
			}
			streamReader.Close();
			return str;
		}

		public void WriteDouble(string Section, string Key, double Value)
		{
			string str = Value.ToString(CultureInfo.GetCultureInfo("en-us"));
			this.WriteString(Section, Key, str);
		}

		public double ReadDouble(string Section, string Key, double DefaultValue = 0)
		{
			// A missing key yields "0", which parses to 0 before the validity check returns
			// DefaultValue. A stored value that isn't an en-us number throws.
			double num = double.Parse(this.ReadString(Section, Key), CultureInfo.GetCultureInfo("en-us"));
			if (!this.m_IsLastOperationValid)
			{
				return DefaultValue;
			}
			return num;
		}

		public void WriteInt(string Section, string Key, int Value)
		{
			string str = Value.ToString(CultureInfo.GetCultureInfo("en-us"));
			this.WriteString(Section, Key, str);
		}

		public int ReadInt(string Section, string Key, int DefaultValue = 0)
		{
			int num;
			try
			{
				string str = this.ReadString(Section, Key);
				// A missing key and an unparsable value both end as DefaultValue.
				num = (!this.m_IsLastOperationValid ? DefaultValue : int.Parse(str, CultureInfo.GetCultureInfo("en-us")));
			}
			catch (Exception)
			{
				return DefaultValue;
			}
			return num;
		}

		public void WriteBool(string Section, string Key, bool Value)
		{
			// bool.ToString writes "True" or "False", which bool.Parse reads back.
			string str = Value.ToString();
			this.WriteString(Section, Key, str);
		}

		public bool ReadBool(string Section, string Key, bool defaultValue = false)
		{
			bool flag;
			try
			{
				// A missing key gives "0", which bool.Parse rejects with FormatException, so the
				// default is returned.
				flag = bool.Parse(this.ReadString(Section, Key));
			}
			catch (ArgumentException)
			{
				return defaultValue;
			}
			catch (FormatException)
			{
				return defaultValue;
			}
			return flag;
		}
	}
}
