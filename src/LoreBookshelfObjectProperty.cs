/*
 * Applies a "Variation" property string to a shelf of book renderers, spreading the work over
 * several frames with a coroutine. The string holds semicolon-separated entries of the form
 * "book,hue,flag", with a 1-based book number. A flag of 0 hides that book; any other number shows
 * it, tints it and writes the flag as its label. The instructions array must have a slot for every
 * renderer index used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoreBookshelfObjectProperty : MonoBehaviour
{
    #pragma warning disable 0619

    [SerializeField]
    private Renderer[] bookRenderers;
    [SerializeField]
    private string[] instructions;

    private DynamicObject dynamicObject;

    /// <summary>
    /// Expects args[0] to be the property name; the new value is reread from the DynamicObject
    /// instead of taken from args.
    /// </summary>
    private void NotifyObjectPropertyChanged(object[] args)
    {
        string p = (string) args[0];
        var propertyValue = args[1] as string;
        if (p == "Variation")
        {
            dynamicObject = GetComponent<DynamicObject>();
            string bookCase = (string) dynamicObject.GetObjectProperty("Variation");
            // Each notification starts another coroutine, and earlier ones keep running.
            StartCoroutine(SlowlyAssignPropertyChanges(bookCase));
        }
    }

    private IEnumerator SlowlyAssignPropertyChanges(string bookCase)
    {
        string[] splitByCase = bookCase.Split(';');
        Debug.Log("SlowlyAssignPropertyChanges('" + bookCase + "'), " + splitByCase.Length + " splits.");

        for (int i = 0; i < splitByCase.Length; i++)
        {
            string[] splitInstructions = splitByCase[i].Split(',');
            // Extra fields past the third are ignored. For example, "3,120,1" shows book index 2
            // with hue 120 and label "1".
            if (splitInstructions.Length < 3)
            {
                Debug.Log("Failed: '" + splitByCase[i] + "'");
                continue;
            }

            bool hasBookIndex = int.TryParse(splitInstructions[0], out int bookIndex);
            // A failed parse leaves 0, which becomes -1 here and is rejected below.
            bookIndex--;
            
            bool hasHue = int.TryParse(splitInstructions[1], out int bookHue);
            
            bool hasH = int.TryParse(splitInstructions[2], out int activateBook);

            // Out-of-range books are skipped without a log.
            if (bookIndex >= bookRenderers.Length)
            {
                continue;
            }

            if (bookIndex < 0
                || bookRenderers[bookIndex] == null
                || !hasBookIndex
                || !hasHue
                || !hasH)
            {
                Debug.Log("invalid instructions:" + splitByCase[i]);
                continue;
            }

            instructions[bookIndex] = splitByCase[i];

            if (activateBook == 0)
            {
                bookRenderers[bookIndex].gameObject.SetActive(false);
            }
            else
            {
                bookRenderers[bookIndex].gameObject.SetActive(true);
                
                #pragma warning restore 0618

                MaterialPropertyBlock materialPropertyBlock;
                materialPropertyBlock = new MaterialPropertyBlock();
                // Reading the current block first keeps other overrides on material slot 0 and
                // changes only _Hue.
                bookRenderers[bookIndex].GetPropertyBlock(materialPropertyBlock, 0);
                materialPropertyBlock.SetInt("_Hue", bookHue);
                
                Debug.Log("Renderer " + i + " is now " + bookHue);
                bookRenderers[bookIndex].SetPropertyBlock(materialPropertyBlock, 0);
                var textMesh = bookRenderers[bookIndex].GetComponentInChildren<TextMesh>();
                textMesh.text = splitInstructions[2];
            }

            // Pauses one frame after entries 0, 10, 20 and so on; skipped entries never pause.
            if (i % 10 != 0) continue;

            yield return null;
        }
    }
    #pragma warning disable 0618
}
