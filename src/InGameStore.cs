/*
 * Shows and hides an embedded browser store panel, delaying each change by one frame. Opening
 * activates the object, then on the next frame enables pointer input, loads the URL and registers
 * the commerce proxy. Closing turns input off at once and deactivates the object a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public class InGameStore : MonoBehaviour
{
    [SerializeField] private Browser browser;
    [SerializeField] private PointerUIGUI uiGui;
    [SerializeField] private CommerceProxy commerceProxy;

    public void CloseStore()
    {
        uiGui.enableInput = false;
        StartCoroutine(DelayClose());
    }
    public void OpenStore(string url)
    {
        // Activation must come first, because Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        StartCoroutine(DelayInput(url));
    }
    
    public bool GetEnableInput()
    {
        return uiGui.enableInput;
    }

    #region Click functions

    public void OnCloseClicked()
    {
        CloseStore();
    }

    #endregion

    private void Update()
    {
    }

    private IEnumerator DelayInput(string url)
    {
        yield return null;
        uiGui.enableInput = true;
        browser.LoadURL(url, false);
        commerceProxy.RegisterProxy();
    }
    private IEnumerator DelayClose()
    {
        yield return null;
        gameObject.SetActive(false);
    }
}
