// Stand-in for NGUI's NGUITools and BetterList<T>: plain, only what the project calls.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume { get; set; } = 1f;

	// Activates or deactivates the object with its children.
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}
}

// A growable array whose buffer may be longer than size.
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public void Add(T item)
	{
		if (size == buffer.Length)
			System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}

	public T[] ToArray()
	{
		T[] result = new T[size];
		System.Array.Copy(buffer, result, size);
		return result;
	}

}
