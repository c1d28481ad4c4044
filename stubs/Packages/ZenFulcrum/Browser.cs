// Stand-in for ZenFulcrum's embedded browser: no page is rendered or run; the browser fetches its page (a file or a loopback address, onLoad or onFetchError when done), holds its URL, HTML, size, registered JS functions and handlers, keeps the scripts it was asked to run, and script calls answer with an empty result.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public interface IBrowserUI
    {
    }

    public interface INewWindowHandler
    {
        Browser CreateBrowser(Browser parent);
    }

    // A script call's pending result; there is no page, so it settles with an undefined value.
    public class Promise<T>
    {
        public void Done()
        {
        }
    }

    public class PointerUIGUI : MonoBehaviour, IBrowserUI
    {
        public bool enableInput = true;
    }

    public class Browser : MonoBehaviour
    {
        public delegate void JSCallback(JSONNode args);

        public enum NewWindowAction
        {
            NewBrowser
        }

        private readonly Dictionary<string, JSCallback> functions = new Dictionary<string, JSCallback>();
        private readonly List<string> scripts = new List<string>();
        private string url = "";
        private WWW page;

        public event Action<JSONNode> onLoad;
        public event Action<JSONNode> onFetchError;

        private string html;
        private int width = 512;
        private int height = 512;
        private NewWindowAction newWindowAction;
        private INewWindowHandler newWindowHandler;

        public IBrowserUI UIHandler { get; set; }

        public string Url
        {
            get { return url; }
            set { LoadURL(value, false); }
        }

        // The scripts run in the page so far, oldest first.
        public IReadOnlyList<string> Scripts => scripts;

        public void LoadURL(string url, bool force)
        {
            this.url = url ?? "";
            html = null;
            page = this.url.Length > 0 ? new WWW(this.url) : null;
        }

        private void Update()
        {
            if (page == null || !page.isDone)
            {
                return;
            }
            WWW done = page;
            page = null;
            JSONNode data = new JSONNode(JSONNode.NodeType.Object);
            data["url"] = url;
            if (done.error != null)
            {
                Debug.Log("[Browser] " + url + ": " + done.error);
                data["error"] = done.error;
                onFetchError?.Invoke(data);
                return;
            }
            html = done.text;
            Debug.Log("[Browser] loaded " + url + " (" + html.Length + " characters)");
            data["status"] = 200;
            onLoad?.Invoke(data);
        }

        public void LoadHTML(string html)
        {
            this.html = html;
        }

        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void RegisterFunction(string name, JSCallback callback)
        {
            functions[name] = callback;
        }

        public Promise<JSONNode> CallFunction(string name, params JSONNode[] arguments)
        {
            return new Promise<JSONNode>();
        }

        public Promise<JSONNode> EvalJS(string script, string scriptURL = "scripted command")
        {
            scripts.Add(script);
            Debug.Log("[Browser] " + url + " runs (" + scriptURL + "): " + script);
            return new Promise<JSONNode>();
        }

        public void QueuePageReplacer(Action replacePage, float priority)
        {
        }

        public void SetNewWindowHandler(NewWindowAction action, INewWindowHandler handler)
        {
            newWindowAction = action;
            newWindowHandler = handler;
        }
    }

    // The demo's HUD controller, as the demo scripts call it.
    public class HUDManager : MonoBehaviour
    {
        private static HUDManager instance;

        public static HUDManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<HUDManager>();
                }
                return instance;
            }
        }

        public void Pause()
        {
            Time.timeScale = 0f;
        }

        public void LoadBrowseLevel(bool force)
        {
        }
    }
}
