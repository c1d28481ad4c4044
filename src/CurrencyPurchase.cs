using System;
using System.Collections;

public static class CurrencyPurchase
{
    public static Uri BaseUri = new Uri("TODO");

    public static IEnumerator MakeCurrencyPurchaseRequest(int itemId, Action<bool, ulong> onComplete)
    {
        // This method allows us to buy some in-game currency from our backend using the steam microtransaction
        // system. It sends off our request to the server and then asynchronously waits for it to return.
        // From our backend's side, we'll come back and check to make sure that the transaction was actually
        // finalized.
        SteamModule.Instance.StatusStore.RegisterForTransactionCallback(onComplete);

        //attach our steam auth ticket - we will ask it to generate one
        var request = UnityEngine.Networking.UnityWebRequest.Get(BaseUri.ToString() + $"/{itemId}");
        request.SetRequestHeader("steam-auth-ticket", SteamModule.Instance.GetSteamAuthTicket());
        // The coroutine suspends until the request finishes, so the caller must run this through
        // StartCoroutine.
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            UnityEngine.Debug.LogError("Commerce: MakeCurrencyPurchaseRequest failed with code " + request.responseCode);
            // The completion callback was registered before sending, so it has to be withdrawn on
            // failure; otherwise a later store callback could still fire for a purchase the caller
            // was already told failed.
            SteamModule.Instance.StatusStore.CancelTransaction();
            // On failure the caller always hears false with 0; on success nothing is invoked here,
            // and the registered store callback reports instead.
            onComplete?.Invoke(false, 0);
        }
        else
        {
            UnityEngine.Debug.Log("Commerce: MakeCurrencyPurchaseRequest returned " + request.responseCode);
        }
    }
}
