/*
 * Shows a scrollable list that keeps active only the rows fitting the window's height. AddElement
 * stacks rows downward under the "Elements" child. Each frame, UpdateWindow maps the scroll bar
 * value to a first visible row, raises the content by that many row heights and toggles row
 * activity. Start sizes the bar and its thumb from the visible-row count, and OnScroll moves the
 * bar value.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class DynamicWindowScrollWindow : MonoBehaviour
{
   public float Width;
   public float Height;
   public float ElementHeight;

   List<Transform> listElements = new List<Transform>();

   Transform content;
   UIScrollBar scrollbar;

   int linesSeen;
   /// <summary>
   /// Starts at -1 so the first UpdateWindow always positions content and sets row visibility;
   /// later calls do that work only when the first row changes.
   /// </summary>
   int firstDrawnLine = -1;

   private void Start()
   {
       Transform scrollBar = transform.Find("Scroll Bar");

       scrollBar.localPosition = new Vector3(Width, 0, 0);
       UIWidget contBar = scrollBar.gameObject.GetComponent<UIWidget>();
       contBar.height = (int)Height;
       contBar.displayWidth = 20;

       scrollbar = GetComponentInChildren<UIScrollBar>();
       scrollbar.backgroundWidget.ResizeCollider();

       content = transform.Find("Elements");

       // Truncates partial rows, e.g. Height 100 and ElementHeight 30 give 3 visible rows.
       linesSeen = (int)(Height / ElementHeight);

       UpdateWindow();

       // Thumb size is the visible fraction, e.g. 3 of 12 rows gives 0.25, capped at 1; it is
       // computed once from rows added before Start.
       if (listElements.Count == 0)
           scrollbar.barSize = 1;
       else
           scrollbar.barSize = Mathf.Min(1, Mathf.Max(0, (linesSeen) / (float)listElements.Count));

       StartCoroutine(FinishInit());
   }

   private IEnumerator FinishInit()
   {
        // wait one frame before resizing the collider
        yield return null;

        // resize the collider
        scrollbar.GetComponent<UIWidget>().ResizeCollider();
   }

   private void Update()
   {
       UpdateWindow();
   }

   public void UpdateWindow()
   {
       if (content == null)
       {
           content = transform.Find("Elements");
       }

       if (scrollbar == null)
       {
           Transform scrollBar = transform.Find("Scroll Bar");
           scrollbar = scrollBar.GetComponent<UIScrollBar>();
           linesSeen = (int)(Height / ElementHeight);
       }

       if (scrollbar != null)
       {
           // With 12 rows and 3 visible, the maximum first row is 9; a bar value of 0.5 floors 4.5
           // to 4, so rows 4 to 6 are active.
           int line = Math.Max(0, listElements.Count - linesSeen);
           int firstLineToDraw = (int)Math.Floor(scrollbar.value * line);

           if (firstLineToDraw != firstDrawnLine)
           {
               firstDrawnLine = firstLineToDraw;
               content.localPosition = new Vector3(0, firstLineToDraw * ElementHeight, 0);

               int i = 0;
               foreach (Transform tr in listElements)
               {
                   if (i < firstLineToDraw || i >= firstLineToDraw + linesSeen)
                   {
                       tr.gameObject.SetActive(false);
                   }
                   else
                   {
                       tr.gameObject.SetActive(true);
                   }
                   i++;
               }
           }
       }
   }

   public void AddElement(Transform trans)
   {
       if (content == null)
           content = transform.Find("Elements");

       trans.parent = content;
       trans.localPosition = new Vector3(0, -ElementHeight * listElements.Count, 0);

       listElements.Add(trans);
   }

   public void OnScroll(GameObject go, float delta)
   {
       // Scrolling by a positive delta lowers the value, and the result stays within 0 to 1.
       scrollbar.value = Mathf.Clamp01(scrollbar.value - delta);
   }
}
