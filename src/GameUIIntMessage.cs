/*
 * UI event message that carries one integer value.
 */
using UnityEngine;

public class GameUIIntMessage : GameUIEventMessage {
	public int value {
		get; set;
	}
}
