/*
 * A typed wrapper over a non-generic ArrayList; ToArray copies the items into a new array in
 * insertion order.
 */
using System.Collections;

public class TArrayList<T>
{
  private ArrayList arrayList = new ArrayList();

  public void Add(T t)
  { arrayList.Add(t); }

  public void Clear()
  { arrayList.Clear(); }

  public int Length()
  { return arrayList.Count; }

  public T[] ToArray()
  {
    T[] tArray = new T[arrayList.Count];
    int i = 0;
    foreach (T t in arrayList)
    {
      tArray[i++] = t;
    }
    return tArray;
  }
}
