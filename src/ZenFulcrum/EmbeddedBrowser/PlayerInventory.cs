using UnityEngine;
using System;

namespace ZenFulcrum.EmbeddedBrowser {
/// <summary>Keeps track of the amount of coins collected.</summary>
public class PlayerInventory : MonoBehaviour {

	/// <summary>Provides a macromanageable reference to this class for all other scripts</summary>
	public static PlayerInventory Instance { get; private set; }

	/// <summary>The amount of coins collected</summary>
	public int NumCoins { get; private set; }

	/// <summary>An event that gets triggered everytime a coin is collected, makes it's parameter the amount of coins collected</summary>
	public event Action<int> coinCollected = (int coins) => { /* do nothing by default */ };

	/// <summary>The hud</summary>
	public HUDManager hud;

	/// <summary>Sets the reference to this class (Instance)</summary>
	public void Awake() {
		// If several exist, the last one to wake becomes Instance.
		Instance = this;
	}

	/// <summary>Adds one to the coin count and calls the coinCollected event</summary>
	public void AddCoin() {
		++NumCoins;
		// The no-op default keeps the event non-null; the count is sent after the increment, so
		// the first coin passes 1.
		coinCollected(NumCoins);
	}
}
} //ns ZenFulcrum.EmbeddedBrowser
