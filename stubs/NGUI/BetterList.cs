// Stand-in for NGUI's BetterList<T> (see README): a growable array whose backing buffer and used size are public,
// as the widget geometry callbacks (UIWidget.OnFill) read and write them.
public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public void Add(T item)
	{
		if (buffer == null) buffer = new T[8];
		else if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}

	/// <summary>Empties the list; the buffer is kept for reuse.</summary>
	public void Clear() { size = 0; }
}
