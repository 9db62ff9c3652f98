using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a comma-separated table from a TextAsset under Resources. Blank lines are skipped.
/// </summary>
public class CSVReader
{
	private List<string[]> m_rows = new List<string[]>();

	/// <summary>
	/// path keeps its extension, e.g. "Config/Hover_hero.txt"; the first headerRows rows are
	/// dropped.
	/// </summary>
	public void LoadText(string path, int headerRows)
	{
		m_rows.Clear();
		int dot = path.LastIndexOf('.');
		TextAsset asset = Resources.Load<TextAsset>(dot < 0 ? path : path.Substring(0, dot));
		int skipped = 0;
		foreach (string line in asset.text.Split('\n'))
		{
			string row = line.TrimEnd('\r');
			if (row.Trim().Length == 0)
				continue;
			if (skipped++ < headerRows)
				continue;
			m_rows.Add(row.Split(','));
		}
	}

	public int GetRowCount()
	{
		return m_rows.Count;
	}

	public string[] GetRow(int r)
	{
		return m_rows[r];
	}
}
