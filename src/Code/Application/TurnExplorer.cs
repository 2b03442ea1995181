/*
 * Shows a long list of PossibleTurn entries in a scrolling list that holds at most 15 item
 * objects. setTurns sizes the content rect as if every turn had its own item, creates a filler
 * object and the first items. turnSelected is called as the list scrolls. It compares the list's
 * offset with the last handled step and moves one item from one end of the pool to the other,
 * gives it the next turn, and grows or shrinks the filler so the pool stays under the visible
 * region.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using cathedral;
using UnityEngine.UI;
using System.Collections;
using ki;

public class TurnExplorer : MonoBehaviour
{
    [SerializeField]
    private TurnExplorer3DView view;

    [SerializeField]
    private Transform turnList;

    [SerializeField]
    private GameObject turnItem;

    [SerializeField]
    private GameObject fillerDummy;

    [SerializeField]
    private int offset;

    [SerializeField]
    private int offset2;

    [SerializeField]
    private bool vertical = false;

    [SerializeField]
    private bool only = false;

    [SerializeField]
    private int id;

    [SerializeField]
    private Material coloring;


    /// <summary>
    /// Full list of turns. An item's turnNumber is an index into this list.
    /// </summary>
    private List<PossibleTurn> turns;

    private float itemSize;

    /// <summary>
    /// Spacer placed before the items. Its size stands in for the turns scrolled past, and it acts
    /// as the signal that setTurns has run.
    /// </summary>
    private GameObject filler;

    /// <summary>
    /// Pool of item objects, kept in turn order from first to last.
    /// </summary>
    private LinkedList<TurnExplorerItem> items = new LinkedList<TurnExplorerItem>();

    /// <summary>
    /// Index of the first turn currently handled by scrolling.
    /// </summary>
    private int position;
    /// <summary>
    /// Scroll offset, in content units, matching position. It is always -position * itemSize.
    /// </summary>
    private float lastPosition;

    public void Clear()
    {
        turns = null;
        items.Clear();
        itemSize = 0;
        position = 0;
        lastPosition = 0;
        foreach (Transform child in turnList.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Clear runs first, so calling setTurns again rebuilds the list from scratch.
    /// </summary>
    public void setTurns(List<PossibleTurn> turns)
    {
        Clear();
        this.turns = turns;
        if (vertical)
        {
            itemSize = turnItem.GetComponent<RectTransform>().rect.height; 
            // Sizes the content for all turns, not just the pooled items; for example, 40 turns of
            // height 50 with offset2 20 give 2020.
            turnList.GetComponent<RectTransform>().offsetMax = new Vector2(0, itemSize * turns.Count + offset2);
        } else
        {
            itemSize = turnItem.GetComponent<RectTransform>().rect.width;
            turnList.GetComponent<RectTransform>().offsetMax = new Vector2(itemSize * turns.Count + offset, 0);
        }

        // The filler is instantiated before any item, so it comes before them in the hierarchy.
        StartCoroutine(createFiller());

        foreach (PossibleTurn turn in turns)
        {
            // createTurnEntry adds its item before its first yield, so items.Count rises at once
            // and this caps the pool at 15 objects.
            if(items.Count >= 15)
            {
                break;
            }
            StartCoroutine(createTurnEntry(turn));
        }
    }

    private IEnumerator createFiller()
    {
        filler = Instantiate(fillerDummy, turnList);
        yield return 0;
    }

    /// <summary>
    /// number is the item's slot at creation, which is also the index of its first turn because
    /// items are created in list order.
    /// </summary>
    private IEnumerator createTurnEntry(PossibleTurn turn)
    {
        GameObject turnObject = Instantiate(turnItem, turnList);
        TurnExplorerItem item = turnObject.GetComponent<TurnExplorerItem>();
        int number = items.Count;
        items.AddLast(item);
        // Targets and turn data are set one frame after the object is created.
        yield return 0;
        item.setTargets(view, id, only, coloring);
        item.setTurn(turn, number);
        // The first item has Button called on it once it is set up.
        if (number == 0)
        {
            item.Button();
        }
    }

    /// <summary>
    /// Each call moves at most one item step. If the list jumps several items, later calls catch up
    /// one step at a time.
    /// </summary>
    public void turnSelected(Vector2 change)
    {
        if (filler == null)
        {
            return;
        }

        if (vertical)
        {

            // pos is the index of the item at the top edge. For example, an offset-adjusted y of
            // -250 with itemSize 100 gives pos 2.
            int pos = (int)(Math.Abs(turnList.localPosition.y - offset) / itemSize);

            // Backward step. The offset has moved above the last handled step and the top index is
            // below position.
            if (turnList.localPosition.y - offset > lastPosition && pos < position)
            {
                int nextPosition = position - 1;
                if (nextPosition < 0)
                {
                    return;
                }
                // Recycling backward happens only when position is more than 7 from the end and a
                // turn exists before the first pooled item.
                if (nextPosition < turns.Count - 7 && items.First().turnNumber > 0)
                {
                    int number = items.First().turnNumber - 1;
                    TurnExplorerItem last = items.Last();
                    items.RemoveLast();
                    items.AddFirst(last);

                    last.setTurn(turns[number], number);
                    // Index 1 places the recycled item just after the filler at the top.
                    last.gameObject.transform.SetSiblingIndex(1);


                    // The filler shrinks by one item only while it still has size, so it never
                    // goes below zero.
                    if (filler.GetComponent<RectTransform>().rect.yMax > 0)
                    {
                        filler.GetComponent<RectTransform>().offsetMax -= new Vector2(0, itemSize);
                    }

                }
                position = nextPosition;
                // Trace: from position 0 with y - offset at -250, one forward call sets position 1
                // and lastPosition -100; the next call reaches position 2 and lastPosition -200.
                lastPosition = -nextPosition * itemSize;
            }
            else if (turnList.localPosition.y - offset < lastPosition && pos > position)
            {
                int nextPosition = position + 1;
                if (nextPosition >= turns.Count)
                {
                    return;
                }

                // Forward step recycles the first item to the end, but only while turns remain
                // after the last pooled item.
                if (items.Last().turnNumber < turns.Count - 1)
                {
                    int number = items.Last().turnNumber + 1;
                    TurnExplorerItem first = items.First();
                    items.RemoveFirst();
                    items.AddLast(first);

                    first.setTurn(turns[number], number);
                    // Sibling index 16 is past the filler plus the 15 pooled items, which moves
                    // the item to the end.
                    first.gameObject.transform.SetSiblingIndex(16);

                    // The filler grows only while the filler plus the pool is shorter than the
                    // full content, so the pool stays inside the content.
                    if (filler.GetComponent<RectTransform>().rect.yMax + items.Count * itemSize < turns.Count * itemSize)
                    {
                        filler.GetComponent<RectTransform>().offsetMax += new Vector2(0, itemSize);
                    }
                }
                position = nextPosition;
                lastPosition = -nextPosition * itemSize;
            }
        } else
        {

            // The horizontal branch mirrors the vertical one on x, without subtracting offset.
            int pos = (int)(Math.Abs(turnList.localPosition.x) / itemSize);

            if (turnList.localPosition.x > lastPosition && pos < position)
            {
                int nextPosition = position - 1;
                if (nextPosition < 0)
                {
                    return;
                }
                if (nextPosition < turns.Count - 7 && items.First().turnNumber > 0)
                {
                    int number = items.First().turnNumber - 1;
                    TurnExplorerItem last = items.Last();
                    items.RemoveLast();
                    items.AddFirst(last);

                    last.setTurn(turns[number], number);
                    last.gameObject.transform.SetSiblingIndex(1);


                    if (filler.GetComponent<RectTransform>().rect.xMax > 0)
                    {
                        filler.GetComponent<RectTransform>().offsetMax -= new Vector2(itemSize, 0);
                    }

                }
                position = nextPosition;
                lastPosition = -nextPosition * itemSize;
            }
            else if (turnList.localPosition.x < lastPosition && pos > position)
            {
                int nextPosition = position + 1;
                if (nextPosition >= turns.Count)
                {
                    return;
                }

                if (items.Last().turnNumber < turns.Count - 1)
                {
                    int number = items.Last().turnNumber + 1;
                    TurnExplorerItem first = items.First();
                    items.RemoveFirst();
                    items.AddLast(first);

                    first.setTurn(turns[number], number);
                    first.gameObject.transform.SetSiblingIndex(16);

                    if (filler.GetComponent<RectTransform>().rect.xMax + items.Count * itemSize < turns.Count * itemSize)
                    {
                        filler.GetComponent<RectTransform>().offsetMax += new Vector2(+itemSize, 0);
                    }
                }
                position = nextPosition;
                lastPosition = -nextPosition * itemSize;
            }
        }
    }
}
