// Stand-in for the billing store (not rebuilt): answers each shop buy request with the buy reply, unpaid unless AnswerPaid is set.
using UnityEngine;

public class Store : MonoBehaviour
{
	// Nothing in the game sets it: only a test may make the store answer paid.
	public bool AnswerPaid;

	void Awake()
	{
		// Init keeps registrations made before or after it, so the store may register first.
		GameListenerManager.instance.Init();
		GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_SHOP_BUY_REQ, OnBuyRequest);
	}

	void OnDestroy()
	{
		GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_SHOP_BUY_REQ, OnBuyRequest);
	}

	void OnBuyRequest(GameEventMessage msg)
	{
		GameUIIntMessage req = msg as GameUIIntMessage;
		Debug.Log("Store: buy " + (req != null ? req.value.ToString() : "?") + " answered " + (AnswerPaid ? "paid" : "unpaid"));
		GameUIBoolMessage res = new GameUIBoolMessage();
		res.value = AnswerPaid;
		GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_SHOP_BUY_RES, res);
	}
}
