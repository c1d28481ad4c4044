/*
 * Shows a scrollable, sortable table of server entries with a fixed pool of row widgets, and lets
 * the user pick a listed server or type an address to connect to. Each list update goes through
 * DoServerListUpdate, which filters by the current tab, sorts or shuffles, restores the previous
 * selection, and fills the visible rows starting at scrollIndex. Update feeds scrollbar movement
 * back into scrollIndex and refreshes the list when it changes. Update also pings each displayed
 * entry about every ten seconds and writes the results into the row an entry is linked to. Tab,
 * sort and row clicks arrive as messages and change the shared sort and selection state before
 * redrawing.
 */
using System;
using System.Net;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ServerListWidget : MonoBehaviour
{
    /// <summary>
    /// Fixed pool of row widgets; its length is the number of rows visible at once and bounds every
    /// row index used below.
    /// </summary>
    public ServerEntryWidget[] ServerEntries;
    public GameObject RetrievingEntry;
    public UIImageButton CustomConnectButton;
    public UIInput CustomServerAddress;
    public UIImageButton LaunchButton;
    public GameObject NewsParent;
    public UILabel NewsLabel;
    public UILabel ServerDetailsLabel;
    public UILabel StatusLabel;
    public UIScrollBar ScrollBar;

    public UISprite OfficialSelectedSprite;
    public UISprite CommunitySelectedSprite;

    [HideInInspector()]
    public bool IsConnecting = false;

    /// <summary>
    /// Last full list passed to DoServerListUpdate; tab and sort changes redraw from it. It is null
    /// until the first non-null update.
    /// </summary>
    private List<ApplicationController.ServerEntry> ServerList_Data;

    /// <summary>
    /// Entries that pass the tab filter, in sorted or shuffled order; selectedIndex and scrollIndex
    /// both index into this list.
    /// </summary>
    private List<ApplicationController.ServerEntry> displayedEntries;

    /// <summary>
    /// Index in displayedEntries of the entry shown in the top row.
    /// </summary>
    private int scrollIndex = 0;

    /// <summary>
    /// Index in displayedEntries of the selected entry, or -1 when nothing is selected.
    /// </summary>
    private int selectedIndex = -1;

    private enum SortColumn
    {
        ServerName, Players, Ping
    }
    private SortColumn sortOrder = SortColumn.ServerName;
    private SortColumn secondarySortOrder = SortColumn.ServerName;

    /// <summary>
    /// 1 sorts the primary column ascending and -1 descending.
    /// </summary>
    private int lastSortDirection = 1;

    private string selectedTab = "Official";

    /// <summary>
    /// When false, the non-Official tab shuffles its rows with customSortSeed; OnSort sets it true
    /// so that tab is sorted like the other.
    /// </summary>
    private bool customSortRandomSeed = false;
    private int customSortSeed;

    private ApplicationController.ServerEntry GetSelectedServerEntry()
    {
        // A stale index past the end of a shorter list gives null instead of throwing.
        if (selectedIndex >= 0 && displayedEntries.Count > selectedIndex)
        {
            return displayedEntries[selectedIndex];
        }
        return null;
    }

    public void SetNews(string text)
    {
        // Null or empty text hides the whole news panel rather than showing an empty label.
        if (text != null && text != "")
        {
            NewsParent.SetActive(true);
            NewsLabel.text = text;
        }
        else
            NewsParent.SetActive(false);
    }

    public void OnServerListUpdate(List<ApplicationController.ServerEntry> entries)
    {
        DoServerListUpdate(entries, true);
    }

    public void OnClose()
    {
        // Empties the list object held from the last update.
        ServerList_Data.Clear();
    }

    public void OnEnable()
    {
        // Resets connection state each time the widget is shown, so the launch button can be used
        // again.
        IsConnecting = false;
        selectedIndex = -1;
        LaunchButton.transform.Find("Label").GetComponent<UILabel>().text = "Enter World";
    }

    void Start()
    {
    }

    private bool VisibleOnCurrentTable(ApplicationController.ServerEntry entry)
    {
        if (entry.IsOnline)
        {
            return false;
        }
        // Online entries are hidden on both tabs. Of the rest, the Official tab shows only full
        // entries and any other tab shows only entries that are not full.
        return (selectedTab == "Official" && entry.IsFull) || (selectedTab != "Official" && !entry.IsFull);
    }

    private void DoServerListUpdate(List<ApplicationController.ServerEntry> entries, bool restoreScrollbarPosition)
    {
        // The placeholder row is shown while there are no entries, including when entries is null.
        RetrievingEntry.SetActive(entries == null || entries.Count == 0);
        if (entries != null)
        {
            // Captured before displayedEntries is rebuilt, because selectedIndex points into the
            // old list.
            var prevSelectedEntry = GetSelectedServerEntry();
            Debug.Log("Selected: " + (prevSelectedEntry != null ? prevSelectedEntry.Address : "None"));
            displayedEntries = ListExtensions.ToList(entries.Where(x => VisibleOnCurrentTable(x)));
            if (selectedTab != "Official")
            {
                if (customSortRandomSeed)
                {
                    displayedEntries.Sort(new ServerEntryComparer
                    {
                        primarySortOrder = sortOrder,
                        secondarySortOrder = secondarySortOrder,
                        primarySortDir = lastSortDirection
                    });
                }
                else
                {
                    ShuffleServerList(displayedEntries, customSortSeed);
                }

            }
            else
            {
                displayedEntries.Sort(new ServerEntryComparer
                {
                    primarySortOrder = sortOrder,
                    secondarySortOrder = secondarySortOrder,
                    primarySortDir = lastSortDirection
                });
            }

            // Finds where the previously selected entry landed after re-sorting, matching on both
            // Name and Address; if several match, the last one wins.
            int newSelectedIndex = 0;
            bool found = false;
            int foundIdx = 0;
            if (prevSelectedEntry != null)
            {
                foreach (var entry in displayedEntries)
                {
                    if (entry.Name == prevSelectedEntry.Name && entry.Address == prevSelectedEntry.Address)
                    {
                        found = true;
                        foundIdx = newSelectedIndex;
                    }
                    newSelectedIndex++;
                }
            }

            // Clamps scrolling when the list shrinks. With 12 entries and 10 rows, a scrollIndex
            // of 5 becomes 2, so the last row is filled; with fewer entries than rows it becomes
            // 0.
            if (scrollIndex > displayedEntries.Count - ServerEntries.Length)
            {
                scrollIndex = Math.Max(0, displayedEntries.Count - ServerEntries.Length);
            }
            Debug.Log("Found: " + found.ToString() + ", " + foundIdx.ToString() + ", " + (foundIdx - scrollIndex).ToString());

            // Clears every entry's row link, hidden ones included, so that only entries placed in
            // a row below are linked again.
            foreach (var e in entries)
            {
                e.Widget = null;
            }

            int i = 0;
            // Skips the entries scrolled above the top row; the loop stops once every row in the
            // pool is filled.
            var skippedUnderScroll = displayedEntries.Where(x => VisibleOnCurrentTable(x)).Skip(scrollIndex);
            foreach (ApplicationController.ServerEntry entry in skippedUnderScroll)
            {
                ServerEntryWidget serverEntry = ServerEntries[i];
                // The restored selection is highlighted only when it falls inside the visible
                // window; its row is its list index minus scrollIndex.
                if (found && (foundIdx - scrollIndex) == i)
                {
                    serverEntry.Selected = true;
                }
                else
                {
                    serverEntry.Selected = false;
                }
                serverEntry.gameObject.SetActive(true);
                serverEntry.transform.Find("ServerName").GetComponent<UILabel>().text = ColorParser.StripSymbols(entry.Address);

                // Players
                string value = "OPEN";
                // Zero MaxPlayers shows FULL. On the Official tab, a PlayerCount of 1, 2 or 3 then
                // replaces the text with a load level, and other counts keep OPEN or FULL.
                if (entry.MaxPlayers == 0)
                {
                    value = "FULL";
                }
                if (selectedTab == "Official")
                {
                    switch (entry.PlayerCount)
                    {
                        case 1:
                            value = "LOW";
                            break;
                        case 2:
                            value = "MEDIUM";
                            break;
                        case 3:
                            value = "HIGH";
                            break;
                    }
                }
                serverEntry.transform.Find("Players").GetComponent<UILabel>().text = value;

                // Ping
                serverEntry.transform.Find("Ping").GetComponent<UILabel>().text = (entry.Latency != Int32.MaxValue) ? Math.Min(9999, entry.Latency).ToString() : "-";

                // Lock
                serverEntry.transform.Find("Lock").gameObject.SetActive(entry.IsOnline);

                // The row object is named after its absolute list index.
                serverEntry.name = (scrollIndex + i).ToString();

                // The entry keeps a link to its widget so that Update can write ping results
                // straight into the label. All links are cleared before the rows are filled, so an
                // entry scrolled out of view writes to no widget.
                entry.Widget = serverEntry;
                // Points each row's click handlers at this widget so that clicks arrive as
                // OnServerListEntryClicked messages.
                UIButtonMessage[] onClicks = serverEntry.GetComponentsInChildren<UIButtonMessage>();
                foreach (UIButtonMessage onClick in onClicks)
                {
                    if (onClick.trigger == UIButtonMessage.Trigger.OnClick)
                    {
                        onClick.target = this.gameObject;
                    }
                }

                i++;
                if (i >= ServerEntries.Length)
                    break;
            }
            // Rows left over when fewer entries remain than the pool holds are hidden.
            if (i < ServerEntries.Length)
            {
                int j = i;
                for (; j < ServerEntries.Length; j++)
                {
                    ServerEntries[j].gameObject.SetActive(false);
                }
            }

            ServerList_Data = entries;

            selectedIndex = found ? foundIdx : -1;

            if (restoreScrollbarPosition)
            {
                // Fix up scrollbar
                if (displayedEntries.Count == 0)
                {
                    ScrollBar.barSize = 1.0f;
                    ScrollBar.value = 0.0f;
                }
                else
                {
                    // Bar size is the visible fraction, such as 10 rows over 25 entries giving
                    // 0.4. The value adds 0.5 so that Update's floor maps it back to the same
                    // index: scrollIndex 4 over 15 hidden rows gives 4.5/15 = 0.3, and floor(0.3 *
                    // 15) = 4.
                    ScrollBar.barSize = Mathf.Min(1.0f, Mathf.Max(0.0f, (float)ServerEntries.Length / (float)displayedEntries.Count));
                    int catchDifference = Math.Max(0, displayedEntries.Count - ServerEntries.Length);
                    ScrollBar.value = catchDifference == 0 ? 0.0f : Mathf.Min(1.0f, ((float)scrollIndex + 0.5f) / (float)catchDifference);
                }
            }
        }
    }

    /// <summary>
    /// Maps the clicked row back to its list index through scrollIndex, highlights that row alone,
    /// and fills the details label from the chosen entry.
    /// </summary>
    private void OnServerListEntryClicked(GameObject entry)
    {
        selectedIndex = -1;
        int index = 0;
        foreach (ServerEntryWidget entryWidget in ServerEntries)
        {
            if (entry == entryWidget.gameObject)
            {
                entryWidget.GetComponent<ServerEntryWidget>().Selected = true;
                selectedIndex = scrollIndex + index;
            }
            else if (entry.GetComponent<ServerEntryWidget>() != null)
            {
                entryWidget.GetComponent<ServerEntryWidget>().Selected = false;
            }
            index++;
        }

        ApplicationController.ServerEntry selected = GetSelectedServerEntry();
        if (selected != null)
        {
            // Colour tags are stripped from the entry's text before it is placed inside the
            // label's own colour markup.
            string ruleset = selected.Version != null ? ColorParser.StripSymbols(selected.Version) : "Default";
            string description = selected.Region != null ? ColorParser.StripSymbols(selected.Region) : "";
            ServerDetailsLabel.text = "Server: [BDBDBD]" + selected.Address + "[-]\nRuleset: [BDBDBD]" + ruleset + "[-]\n\nDescription: [BDBDBD]" + description + "[-]";
            return;
        }
        ServerDetailsLabel.text = "";
    }

    /// <summary>
    /// Clicking the active tab does nothing. Switching tabs clears the selection and redraws from
    /// the stored list; entering the non-Official tab also draws a new shuffle seed and turns
    /// sorting back off for that tab.
    /// </summary>
    private void OnTabClicked(GameObject tab)
    {
        if (selectedTab != tab.name)
        {
            selectedTab = tab.name;
            if (selectedTab == "Official")
            {
                OfficialSelectedSprite.gameObject.SetActive(true);
                CommunitySelectedSprite.gameObject.SetActive(false);
                StatusLabel.text = "Players";
            }
            else
            {
                OfficialSelectedSprite.gameObject.SetActive(false);
                CommunitySelectedSprite.gameObject.SetActive(true);
                StatusLabel.text = "Status";
                customSortSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                customSortRandomSeed = false;
            }
            selectedIndex = -1;
            DoServerListUpdate(ServerList_Data, true);
        }
    }

    private void OnMultiplayerConnectClicked(GameObject button)
    {
        // Ignored while a connection is in progress or the address box is empty.
        if (CustomServerAddress.value != null && CustomServerAddress.value != "" && !IsConnecting)
        {
            IsConnecting = true;
            PlayerPrefs.SetString("customConnectStr", CustomServerAddress.value);
            string address = CustomServerAddress.value;
            // An address with no colon gets port 3000, so "host" is sent as "host:3000".
            if (!address.Contains(':'))
            {
                address = address + ":3000";
            }
            GameObjectSingleton<ApplicationController>.Instance.SendServerSelected(address);
            FindObjectOfType<LoginUI>().CharacterServerNameLabel.text = CustomServerAddress.value;
            LaunchButton.isEnabled = false;
            LaunchButton.transform.Find("Label").GetComponent<UILabel>().text = "CONNECTING";
            button.GetComponent<UIImageButton>().isEnabled = false;
        }
    }

    /// <summary>
    /// The selected entry's Name is sent as the server to connect to, while its Address is what the
    /// row and the character screen show.
    /// </summary>
    private void OnLaunchButtonClicked(GameObject button)
    {
        ApplicationController.ServerEntry serverEntry = GetSelectedServerEntry();
        if (serverEntry != null && !IsConnecting)
        {
            IsConnecting = true;
            GameObjectSingleton<ApplicationController>.Instance.SendServerSelected(serverEntry.Name);
            FindObjectOfType<LoginUI>().CharacterServerNameLabel.text = serverEntry.Address;
            LaunchButton.isEnabled = false;
            LaunchButton.transform.Find("Label").GetComponent<UILabel>().text = "CONNECTING";
            button.GetComponent<UIImageButton>().isEnabled = false;
        }
    }

    /// <summary>
    /// Picking a new column makes the old primary column the tie-breaker and resets direction to
    /// that column's default, which is descending for Players. Picking the same column again flips
    /// the direction. The redraw leaves the scrollbar where it is.
    /// </summary>
    private void OnSort(GameObject obj)
    {
        customSortRandomSeed = true;
        SortColumn target = SortColumn.ServerName;
        int newSortDir = 1;

        if (obj.name == "ServerNameButton")
        {
            newSortDir = 1;
            target = SortColumn.ServerName;
        }
        else if (obj.name == "PlayersButton")
        {
            newSortDir = -1;
            target = SortColumn.Players;
        }
        else if (obj.name == "PingButton")
        {
            newSortDir = 1;
            target = SortColumn.Ping;
        }

        if (target != sortOrder)
        {
            lastSortDirection = newSortDir;
            secondarySortOrder = sortOrder;
            sortOrder = target;
        }
        else
        {
            lastSortDirection = lastSortDirection == 1 ? -1 : 1;
        }

        DoServerListUpdate(ServerList_Data, false);
    }

    // Update is called once per frame
    void Update()
    {
        // The launch button is enabled only while an entry is selected and no connection is in
        // progress; it is written only when its state needs to change.
        if (LaunchButton.isEnabled)
        {
            if (GetSelectedServerEntry() == null || IsConnecting)
            {
                LaunchButton.isEnabled = false;
            }
        }
        else if (GetSelectedServerEntry() != null && !IsConnecting)
        {
            LaunchButton.isEnabled = true;
        }

        if (CustomConnectButton.isEnabled)
        {
            if (CustomServerAddress.value == "" || IsConnecting)
            {
                CustomConnectButton.isEnabled = false;
            }
        }
        else if (CustomServerAddress.value != "" && !IsConnecting)
        {
            CustomConnectButton.isEnabled = true;
        }

        // Maps the scrollbar position to a top row index, flooring so that each index covers a
        // band of scrollbar values, and redraws only when the index changes.
        if (ServerList_Data != null)
        {
            int catchDifference = Math.Max(0, displayedEntries.Count - ServerEntries.Length);
            int newScrollIndex = (int)Math.Floor(ScrollBar.value * catchDifference);
            if (newScrollIndex != scrollIndex)
            {
                scrollIndex = newScrollIndex;
                DoServerListUpdate(ServerList_Data, false);
            }

            foreach (ApplicationController.ServerEntry entry in displayedEntries)
            {
                // LastSeen holds the time of the next ping. When it passes while the previous ping
                // has not finished, the entry is shown as 9999.
                if (System.DateTime.Now > entry.LastSeen)
                {
                    if (entry.Ping != null && !entry.Ping.isDone)
                    {
                        entry.Latency = 9999;

                        if (entry.Widget != null)
                        {
                            entry.Widget.transform.Find("Ping").GetComponent<UILabel>().text = "9999";
                        }
                    }

                    IPAddress[] ipAddresses = null;

                    try
                    {
                        // Only the part of Name before any colon is resolved, so a port is
                        // dropped.
                        ipAddresses = Dns.GetHostAddresses(entry.Name.Split(':')[0]);
                    }
                    catch (Exception)
                    {
                        entry.Latency = 9999;

                        if (entry.Widget != null)
                        {
                            entry.Widget.transform.Find("Ping").GetComponent<UILabel>().text = "9999";
                        }
                        // A host that fails to resolve gets LastSeen set to the maximum time, so
                        // it is not looked up again.
                        entry.LastSeen = System.DateTime.MaxValue;
                        continue;
                    }

                    if (ipAddresses != null && ipAddresses.Length > 0)
                    {
                        // Only the first resolved address is pinged; the next ping is scheduled
                        // ten seconds ahead.
                        entry.Ping = new Ping(ipAddresses[0].ToString());
                    }
                    entry.LastSeen = System.DateTime.Now + System.TimeSpan.FromSeconds(10);
                }
                else if (entry.Ping != null && entry.Ping.isDone)
                {
                    // A finished ping's time becomes the entry's latency, which Ping sorting uses.
                    // The label is rewritten only when the value differs, and clearing Ping lets
                    // this branch run once per result.
                    if (entry.Widget != null && entry.Latency != entry.Ping.time)
                    {
                        entry.Widget.transform.Find("Ping").GetComponent<UILabel>().text = entry.Ping.time.ToString();
                    }
                    entry.Latency = entry.Ping.time;
                    entry.Ping = null;
                }
            }
        }
    }

    /// <summary>
    /// Shuffles in place by swapping each position, from the end down, with a random earlier or
    /// equal position. A fixed seed gives the same order for the same input order, so rows stay put
    /// across refreshes on that tab.
    /// </summary>
    private void ShuffleServerList(IList<ApplicationController.ServerEntry> list, int seed) {
        System.Random rng = new System.Random(seed);

        int n = list.Count;
        while (n > 1) {
            n--;
            int k = rng.Next(n + 1);
            var value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Compares by the primary column, then breaks ties by the secondary column. The single
    /// direction value applies to both, and a column outside the three known ones makes the two
    /// entries compare equal.
    /// </summary>
    private class ServerEntryComparer : IComparer<ApplicationController.ServerEntry>
    {
        public SortColumn primarySortOrder;
        public SortColumn secondarySortOrder;
        public int primarySortDir;

        public int Compare(SortColumn sortOrder, ApplicationController.ServerEntry lhs, ApplicationController.ServerEntry rhs)
        {
            if (sortOrder == SortColumn.ServerName)
            {
                if (primarySortDir > 0)
                {
                    return lhs.Address.CompareTo(rhs.Address);
                }
                else
                {
                    return rhs.Address.CompareTo(lhs.Address);
                }
            }
            else if (sortOrder == SortColumn.Players)
            {
                if (primarySortDir > 0)
                {
                    return lhs.PlayerCount.CompareTo(rhs.PlayerCount);
                }
                else
                {
                    return rhs.PlayerCount.CompareTo(lhs.PlayerCount);
                }
            }
            else if (sortOrder == SortColumn.Ping)
            {
                if (primarySortDir > 0)
                {
                    return lhs.Latency.CompareTo(rhs.Latency);
                }
                else
                {
                    return rhs.Latency.CompareTo(lhs.Latency);
                }
            }
            else
            {
                return 0;
            }
        }

        public int Compare(ApplicationController.ServerEntry lhs, ApplicationController.ServerEntry rhs)
        {
            int comparison = Compare(primarySortOrder, lhs, rhs);
            if (comparison == 0)
            {
                return Compare(secondarySortOrder, lhs, rhs);
            }

            return comparison;
        }
    }
}
