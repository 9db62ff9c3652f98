using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names shown over the contestants: computer players draw from Resources/Config/names.txt (one
/// name a line), the player shows its saved name.
/// </summary>
public class NameManager : MonoBehaviour
{
	public static NameManager Instance;

	private List<string> _names = new List<string>();

	void Awake()
	{
		Instance = this;
		TextAsset asset = Resources.Load<TextAsset>("Config/names");
		foreach (string line in asset.text.Split('\n'))
		{
			string name = line.Trim();
			if (name.Length > 0)
			{
				_names.Add(name);
			}
		}
	}

	public string GetRandomName()
	{
		return _names[Random.Range(0, _names.Count)];
	}

	public string GetPlayerName()
	{
		return Singleton<LocalDataManager>.instance.LocalDataGet.Suuid;
	}
}
