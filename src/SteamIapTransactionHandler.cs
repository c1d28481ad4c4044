/*
 * Relays Steam micro-transaction authorization responses to one caller-supplied callback. The
 * constructor subscribes to the response; RegisterForTransactionCallback stores the callback,
 * which the handler invokes with the authorized flag and order ID, and CancelTransaction clears
 * it. Registering again replaces the earlier callback, logging a warning.
 */
using System;
using UnityEngine;
using Steamworks;

public class SteamIapTransactionHandler
{
	private Action<bool, ulong> transactionCallback;

	private Callback<MicroTxnAuthorizationResponse_t> microTxnAuthResponseCallback;

	public void RegisterForTransactionCallback(Action<bool, ulong> callback)
	{
		if (transactionCallback != null)
		{
			UnityEngine.Debug.LogWarning("SteamIAP: Already a pending Transaction with callback!");
		}
		transactionCallback = callback;
		UnityEngine.Debug.Log("SteamIAP: Waiting for MicroTxn Callback!");
	}

	public void CancelTransaction()
	{
		if (transactionCallback == null)
		{
			UnityEngine.Debug.LogWarning("SteamIAP: Trying to cancel a Transaction with no callback set!");
		}
		transactionCallback = null;
	}

	public SteamIapTransactionHandler()
	{
		microTxnAuthResponseCallback = Callback<MicroTxnAuthorizationResponse_t>.Create(OnMicroTxnAuthResponse);
	}

	private void OnMicroTxnAuthResponse(MicroTxnAuthorizationResponse_t response)
	{
		ulong orderId = response.m_ulOrderID;
		if (transactionCallback != null)
		{
			// Any nonzero m_bAuthorized becomes true; the callback stays set after this call until
			// cancelled or replaced, so later responses also reach it.
			transactionCallback.Invoke(Convert.ToBoolean(response.m_bAuthorized), orderId);
			return;
		}
		UnityEngine.Debug.LogWarning("OnMicroTxnAuthResponse without a pending request!");
	}
}
