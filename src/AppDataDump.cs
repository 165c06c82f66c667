/*
 * Turns an AppData tree into plain .NET objects or into JSON-style text. GetObject rebuilds maps
 * as dictionaries, arrays as lists and other values as strings. Dump and SetDump write the same
 * text layout: Dump joins returned strings, while SetDump appends to one shared StringBuilder.
 * Both add one indent level per nesting depth and use tabs and newlines only when isIndent is
 * true.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class AppDataDump
{
	/// <summary>
	/// Repeats a tab indent times, or yields an empty string when isIndent is false; indent 3 gives
	/// three tabs.
	/// </summary>
	private static string GetIndent(int indent, bool isIndent)
	{
		string indentChar = (isIndent ? "\t" : string.Empty);
		string str = string.Empty;
		for (int i = 0; i < indent; i++)
		{
			str += indentChar;
		}
		return str;
	}

	public static object GetObject(AppData data)
	{
		// Null and null-valued nodes both become a plain null rather than an empty string.
		if (data == null || data.isNull)
		{
			return null;
		}
		else if (data.isMap)
		{
			IDictionary<object, object> result = new Dictionary<object, object>();
			foreach (KeyValuePair<object, object> kv in data)
			{
				// Keys are copied as they are and only the values are converted recursively.
				result.Add(kv.Key, GetObject((AppData)kv.Value));
			}
			return result;
		}
		else if (data.isArray)
		{
			List<object> result = new List<object>();
			if (data.Count > 0)
			{
				foreach (AppData item in data)
				{
					result.Add(GetObject(item));
				}
			}
			return result;
		}
		else
		{
			return (string)data;
		}
	}

	/// <summary>
	/// Null nodes render as a pair of empty quotes, so the output never contains a bare null.
	/// </summary>
	private static string Dump(AppData data, bool isIndent = true, int indent = 0)
	{
		string endLine = (isIndent ? "\n" : string.Empty);
		string appendText = string.Empty;
		int loopCount = 0;

		if (data == null || data.isNull)
		{
			return "\"\"";
		}
		else if (data.isMap)
		{
			string text = "{" + endLine;
			if (data.Count > 0)
			{
				loopCount = 0;

				foreach (KeyValuePair<object, object> kv in data)
				{
					++loopCount;
					// The comma is left off the last entry by counting against Count; with two
					// entries, the first gets "," and the second gets none.
					appendText = (loopCount >= data.Count ? string.Empty : ",");

					// At indent 0 with isIndent, entry a holding 1 renders as tab, "a", colon,
					// "1", then a newline.
					text += string.Format("{0}\"{1}\":{2}{3}{4}",
						GetIndent(indent + 1, isIndent), (string)kv.Key, Dump((AppData)kv.Value, isIndent, indent + 1), appendText, endLine);
				}
			}
			// The closing brace uses the parent's indent, so it lines up with the line that opened
			// the block.
			text += GetIndent(indent, isIndent) + "}";
			return text;
		}
		else if (data.isArray)
		{
			string result = "[" + endLine;
			if (data.Count > 0)
			{
				loopCount = 0;
				foreach (AppData item in data)
				{
					++loopCount;
					appendText = (loopCount >= data.Count ? string.Empty : ",");

					string itemText = Dump(item, isIndent, indent + 1);
					result += string.Format("{0}{1}{2}{3}",
						GetIndent(indent + 1, isIndent), itemText, appendText, endLine);
				}
			}
			result += GetIndent(indent, isIndent) + "]";
			return result;
		}
		else
		{
			return string.Format("\"{0}\"", (string)data);
		}
	}

	private static bool IsString(AppData data)
	{
		// Null and null-valued nodes count as strings; only maps and arrays do not.
		if (data == null) return true;
		if (data.isNull) return true;
		if (data.isArray) return false;
		if (data.isMap) return false;
		return true;
	}

	/// <summary>
	/// Does the same job as GetIndent, but appends straight into the builder instead of building a
	/// new string.
	/// </summary>
	private static void SetIndent(StringBuilder sb, int indent, bool isIndent)
	{
		if (isIndent)
		{
			for (int i = 0; i < indent; i++)
			{
				sb.Append("\t");
			}
		}
	}

	/// <summary>
	/// Gives the same layout as Dump; the caller reads the text from sb once the call returns.
	/// </summary>
	private static void SetDump(AppData data, StringBuilder sb, bool isIndent = true, int indent = 0)
	{
		string endLine = (isIndent ? "\n" : string.Empty);
		string appendText = string.Empty;
		int loopCount = 0;

		if (data == null || data.isNull)
		{
			sb.Append("\"\"");
		}
		else if (data.isMap)
		{
			sb.Append("{");
			sb.Append(endLine);
			if (data.Count > 0)
			{
				loopCount = 0;

				foreach (KeyValuePair<object, object> kv in data)
				{
					++loopCount;
					SetIndent(sb, indent + 1, isIndent);

					sb.Append("\"");
					sb.Append((string)kv.Key);
					sb.Append("\":");
					SetDump((AppData)kv.Value, sb, isIndent, indent + 1);
					// The comma goes after the nested value but before the newline, so each line
					// ends in "," except the last.
					if (loopCount < data.Count)
					{
						sb.Append(",");
					}
					sb.Append(endLine);
				}
			}
			SetIndent(sb, indent, isIndent);
			sb.Append("}");
		}
		else if (data.isArray)
		{
			sb.Append("[");
			sb.Append(endLine);
			if (data.Count > 0)
			{
				loopCount = 0;
				foreach (AppData item in data)
				{
					++loopCount;
					SetIndent(sb, indent + 1, isIndent);
					SetDump(item, sb, isIndent, indent + 1);
					if (loopCount < data.Count)
					{
						sb.Append(",");
					}
					sb.Append(endLine);
				}
			}
			SetIndent(sb, indent, isIndent);
			sb.Append("]");
		}
		else
		{
			sb.Append("\"");
			sb.Append((string)data);
			sb.Append("\"");
		}
	}

	public static void DumpData(AppData data, string tag = null, string logType = "Develop")
	{
	}
}
