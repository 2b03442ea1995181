/*
 * Keeps a list that acts as a stack without duplicates. Push appends an item only if no equal item
 * is already held, and pop takes from the end, so the most recently added new item comes out
 * first.
 */
using System.Collections.Generic;

namespace cathedral {
public class StackAndSet<T>
    {
    private List<T> items = new List<T>();

    public void push(T item)
    {
        if (!items.Contains(item))
        {
            items.Add(item);
        }
    }

    public T pop()
    {
        T retVal;
        // Popping an empty stack returns default(T) instead of throwing.
        if (items.Count > 0)
        {
            retVal = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);

            return retVal;
        }
        else
        {
            return default(T);
        }
    }

    public void remove(int itemAtPosition)
    {
        items.RemoveAt(itemAtPosition);
    }

    public void remove(T item)
    {
        // Removes every item equal to the argument, not just the first.
        items.RemoveAll(t=>t.Equals(item));
    }

    public T get(int itemAtPosition)
    {
        return items[itemAtPosition];
    }

    public bool isEmpty()
    {
        return items.Count <= 0;
    }

    public int size()
    {
        return items.Count;
    }

    public bool contains(T item)
    {
        return items.Contains(item);
    }
}
}
