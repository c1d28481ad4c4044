using System;
using UnityEngine;

/// <summary>
/// maintains ui state and handles ui messages
/// </summary>
public class CommonUI : MonoBehaviour
{
    /// <summary>
    /// Static fields keep the last dialog's state across every CommonUI instance, so a newly
    /// started instance can show it again.
    /// </summary>
    private static bool ds_show;
    private static string ds_title;
    private static string ds_message;
    private static string ds_guid;
    private static string ds_message_handler;

    public UIPanel ErrorDialog;
    public UIPanel ClientVersionDialog;

    /// <summary>
    /// Clearing ds_show stops the next Start from reopening the dialog; ClientVersionDialog is
    /// checked for null before hiding it, but ErrorDialog is not.
    /// </summary>
    protected void CloseErrorDialog()
    {
                CommonUI.ds_show = false;
                this.ErrorDialog.gameObject.SetActive(false);
        if (this.ClientVersionDialog != null) {
            this.ClientVersionDialog.gameObject.SetActive(false);
        }
            }

    /// <summary>
    /// Shows the remembered dialog again if none closed it since the last ShowDialog call.
    /// </summary>
    public virtual void Start()
    {
        if (CommonUI.ds_show)
        {
            this.ShowDialog(ds_title, ds_message, ds_guid, ds_message_handler);
        }
    }

    private void OnCloseDialog(GameObject sender)
    {
        this.CloseErrorDialog();
    }

    public void ShowDialog(String title, String message, String guid, String messageHandler)
    {
        // State is stored before any panel lookup, so Start can replay this call later.
        ds_show = true;
        ds_title = title;
        ds_message = message;
        ds_guid = guid;
        ds_message_handler = messageHandler;
        UIPanel dialog = this.ErrorDialog;
        // With guid "ClientVersion" the ClientVersionDialog panel is used and its title label is
        // never set; any other guid uses ErrorDialog and sets its title if "Title/TitleLabel"
        // exists.
        if (guid == "ClientVersion")
        {
            dialog = this.ClientVersionDialog;
        }
        else if (dialog.transform.Find("Title/TitleLabel") != null)
        {
            dialog.transform.Find("Title/TitleLabel").GetComponent<UILabel>().text = title;
        }
        dialog.transform.Find("BodyLabel").GetComponent<UILabel>().text = message;
        dialog.transform.Find("Button").GetComponent<UIButtonMessage>().functionName = messageHandler;
        dialog.gameObject.SetActive(true);
    }
}
