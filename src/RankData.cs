/*
 * UI event message carrying an id, a name, a colour and a float source.
 */
using UnityEngine;

public class RankData : GameUIEventMessage
{
	public int id;
	public string name;
	public Color curColor;
	public float source;
}
