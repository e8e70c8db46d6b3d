using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads a comma-separated TextAsset from Resources; the first line is the header. Cells that
/// parse as floats are stored as boxed floats, the rest as trimmed strings. Quotes are not
/// supported.
/// </summary>
public class CSVReader
{
	public static List<Dictionary<string, object>> Read(string file)
	{
		var list = new List<Dictionary<string, object>>();
		TextAsset data = Resources.Load(file) as TextAsset;
		var lines = data.text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None)
			.Where(x => x.Trim().Length > 0).ToList();
		if (lines.Count == 0)
		{
			return list;
		}

		string[] header = lines[0].Split(',').Select(x => x.Trim()).ToArray();
		foreach (var line in lines.Skip(1))
		{
			string[] cells = line.Split(',');
			var entry = new Dictionary<string, object>();
			for (int i = 0; i < header.Length; i++)
			{
				string cell = i < cells.Length ? cells[i].Trim() : string.Empty;
				float number;
				if (float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					entry[header[i]] = number;
				}
				else
				{
					entry[header[i]] = cell;
				}
			}
			list.Add(entry);
		}

		return list;
	}
}
