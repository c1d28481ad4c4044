/*
 * Connects an embedded browser page to the store backend. The page calls the registered
 * "unityRequest" function, and each request becomes a store command tagged with the page's guid.
 * Results come back through the controller's fallback event and are sent to the page as JSON
 * carrying that guid. Separately, user gem and loyalty totals are polled while the browser is
 * active and pushed to the page only when they differ from the last values seen. The shared
 * isUpdating flag stops a new poll from being sent until the previous user-data result has
 * arrived.
 */
using System;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public class CommerceProxy : MonoBehaviour {
	/// <summary>
	/// Order ids at or above this value are finalized as subscriptions, and lower ones as gem
	/// purchases. For example, 1000000000000000 counts as a subscription and 999999999999999 as a
	/// gem order.
	/// </summary>
	private static readonly ulong SubscriptionOrderIdThreshold = 1000000000000000;
	private const float UpdateInterval = 15;

	private GemAndLoyaltyTotals currentTotals = new GemAndLoyaltyTotals();
	private float updateTimer;
	private Browser browser;
	private bool isUpdating = false;

	private void Awake()
	{
		browser = GetComponent<Browser>();

		// Every store result arrives through this event, whether it answers a page request or a
		// poll.
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback += RequestResultCallback;
	}

	protected void ProxyRequest(JSONNode args)
	{
		DispatchRequest(args);
	}

	private void DispatchRequest(JSONNode args)
	{
		Debug.Log("Args: " + args.AsJSON);

		// args[0] is the page's guid. args[1] is an array whose first element is the command name,
		// lowered so matching ignores case, and whose second element is the optional payload.
		string guid = (string)args[0];
		string requestType = ((string)args[1][0]).ToLower();
		object[] parameters = null;

		switch (requestType) {
			case "getitemsforsection":
				// byte.Parse throws for text that is not a number from 0 to 255.
				byte sectionId = byte.Parse((string)args[1][1]);

				parameters = new object[] { sectionId };

				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.GET_ITEMS_FOR_SECTION, guid, parameters);

				break;
			case "getsections":
				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.GET_SECTIONS, guid, parameters);

				break;
			case "purchase":
				JSONNode purchaseData = args[1][1];

				string itemId = (string)purchaseData["itemId"];
				int currencyType = (int)purchaseData["currencyType"];
				parameters = new object[] { itemId, currencyType };

				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.PURCHASE_ITEM, guid, parameters);

				break;
			case "getgemcosts":
				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.GET_GEM_COSTS, guid, parameters);

				break;
			case "purchasegems":
				int gemPackageId = (int)args[1][1];

				parameters = new object[] { gemPackageId };

				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.PURCHASE_GEMS, guid, parameters);

				break;
			case "finalizepurchase":
				int gemOrderId = (int)args[1][1];

				// The backend takes order ids as ulong, so the int from the page is cast before
				// dispatch.
				parameters = new object[] { (ulong)gemOrderId };

				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.FINALIZE_GEM_PURCHASE, guid, parameters);

				break;
			case "getsubscriptioncosts":
				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.GET_SUBSCRIPTION_COSTS, guid, parameters);

				break;
			case "purchasesubscription":
				int subscriptionId = (int)args[1][1];

				parameters = new object[] { subscriptionId };

				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.PURCHASE_SUBSCRIPTION, guid, parameters);

				break;
			case "finalizesubscriptionpurchase":
				int subscriptionOrderId = (int)args[1][1];

				parameters = new object[] { (ulong)subscriptionOrderId };

				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.FINALIZE_SUBSCRIPTION_PURCHASE, guid, parameters);

				break;
			case "redeempromokey":
				string promoKey = (string)args[1][1];

				parameters = new object[] { promoKey };

				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.REDEEM_PROMO_KEY, guid, parameters);

				break;
			default:
				Debug.Log("Invalid message type passed into RunRequest: " + requestType);

				break;
		}
	}

	private void RequestResultCallback(StoreCommand command, string guid, string result)
	{
		JSONNode response;
		// An empty result or the literal "error" becomes {"status":"error"}, so later status
		// checks and the page always see an object.
		if (string.IsNullOrEmpty(result) || result == "error") {
			response = new JSONNode(JSONNode.NodeType.Object);
			response["status"] = "error";
		} else {
			response = JSONNode.Parse(result);
		}
		Debug.Log("Result: " + response.AsJSON);
		// User-data results answer polls rather than page requests, so they are not forwarded with
		// a guid. isUpdating is cleared whatever the status, so polling resumes.
		if (command == StoreCommand.GET_USER_DATA) {
			if ((string)response["status"] == "success") {
				GemAndLoyaltyTotals newTotals = new GemAndLoyaltyTotals(response["userData"]);
				// Totals are compared only on the gem and loyalty counts, so unchanged data sends
				// nothing to the page.
				if (!currentTotals.Equals(newTotals)) {
					currentTotals = newTotals;
					if (browser) {
						browser.CallFunction("OnUserDataChanged", response["userData"]).Done();
					}
				}
			}
			isUpdating = false;
		} else if (command == StoreCommand.FINALIZE_GEM_PURCHASE || command == StoreCommand.FINALIZE_SUBSCRIPTION_PURCHASE) {
			if ((string)response["status"] == "success") {
				UpdateUserDataUDP();
			}
		} else {
			// The guid lets the page match this reply to its pending request.
			response["guid"] = guid;
			Debug.Log("Guid: " + guid);
			browser.CallFunction("OnUnityReply", response).Done();
		}
	}

	public void RegisterProxy()
	{
		// Resetting the totals makes the next successful poll count as a change, so the page
		// receives current values.
		currentTotals = new GemAndLoyaltyTotals();
		browser.RegisterFunction("unityRequest", ProxyRequest);
		// The function is registered again on every page load, as well as immediately.
		browser.onLoad += (_) => {
			browser.RegisterFunction("unityRequest", ProxyRequest);
		};
	}

	private void UpdateUserDataUDP()
	{
		Debug.Log("Updating User Data");
		isUpdating = true;

		GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.GET_USER_DATA, "", null);
	}

	private void OnTransactionCallback(bool success, ulong orderId)
	{
		Debug.Log("Transaction callback: " + success + " with orderId: " + orderId);

		if (success) {
			if (orderId >= SubscriptionOrderIdThreshold) {
				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.FINALIZE_SUBSCRIPTION_PURCHASE, "", new object[] { orderId });
			} else {
				GameObjectSingleton<ApplicationController>.Instance.DispatchStoreRequest(StoreCommand.FINALIZE_GEM_PURCHASE, "", new object[] { orderId });
			}

			// This runs as soon as the finalize request is dispatched, before its result is known.
			browser.CallFunction("confirmSubscription", 1).Done();
		}
	}

	private void OnDisable()
	{
		// After re-enabling, the first poll then differs from the reset totals and reaches the
		// page.
		currentTotals = new GemAndLoyaltyTotals();
	}

	private void OnEnable()
	{
		UpdateUserDataUDP();
	}

	private void Update()
	{
		if (browser && browser.isActiveAndEnabled && !isUpdating) {
			// The timer starts at zero, so the first active frame polls at once. It does not count
			// down while a poll is pending, so the 15 seconds exclude time spent waiting for a
			// reply.
			if (updateTimer <= 0) {
				UpdateUserDataUDP();
				updateTimer = UpdateInterval;
			}

			updateTimer -= Time.deltaTime;
		}
	}

	public class GemAndLoyaltyTotals {
		public int GemTotal { get; private set; }
		public int LoyaltyTotal { get; private set; }

		public GemAndLoyaltyTotals()
		{
		}

		public GemAndLoyaltyTotals(JSONNode json)
		{
			Debug.Log("JSON: " + json.AsJSON);
			GemTotal = (int)json["gemTotal"];
			LoyaltyTotal = (int)json["loyaltyTotal"];
		}

		public override bool Equals(object obj)
		{
			if (obj is GemAndLoyaltyTotals) {
				GemAndLoyaltyTotals other = obj as GemAndLoyaltyTotals;
				return other.GemTotal == GemTotal && other.LoyaltyTotal == LoyaltyTotal;
			}
			return false;
		}

		public JSONNode ToJSONNode()
		{
			JSONNode node = new JSONNode(JSONNode.NodeType.Object);
			// Both totals are written as strings, not numbers.
			node["gemTotal"] = GemTotal.ToString();
			node["loyaltyTotal"] = LoyaltyTotal.ToString();
			return node;
		}
	}
}
