// Stand-in for NGUI's BetterList<T>: a list with a public size field.
using System.Collections.Generic;

public class BetterList<T>
{
    readonly List<T> items = new List<T>();

    public int size;

    public T this[int i] { get { return items[i]; } }

    public void Add(T item)
    {
        items.Add(item);
        size = items.Count;
    }

    public void Clear()
    {
        items.Clear();
        size = 0;
    }

    public int IndexOf(T item)
    {
        return items.IndexOf(item);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return items.GetEnumerator();
    }
}
