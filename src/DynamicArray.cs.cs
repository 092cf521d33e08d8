/// <summary>
/// Array helpers that grow, insert into, join and shrink arrays by allocating a new array of the
/// right length and copying elements across; the input array is left as it was, so callers must
/// keep the returned array.
/// </summary>
public static class DynamicArray
{

	//arrayToAdd
	public static T[] AddItemToArray<T>(this T[] original, T itemToAdd)
	{
		T[] newArray = new T[original.Length + 1];
		for (int i = 0; i < original.Length; i++)
		{
			newArray[i] = original[i];
		}

		newArray[newArray.Length - 1] = itemToAdd;

		return newArray;
	}
	
	/// <summary>
	/// Inserts at index id and shifts later items up one: inserting x at 1 into [a,b] gives
	/// [a,x,b], and id equal to the old length appends.
	/// </summary>
	public static T[] AddItemToArray<T>(this T[] original, T itemToAdd, int id)
	{
		T[] newArray = new T[original.Length + 1];
		for (int i = 0; i < newArray.Length; i++)
		{
			if (i < id)
			{
				newArray[i] = original[i];
			}
			else if (i == id)
			{
				newArray[i] = itemToAdd;
			}
			else if (i > id)
			{
				newArray[i] = original[i - 1];
			}
		}

		return newArray;
	}

	
	public static T[] AddArrayToArray<T>(this T[] original, T[] arrayToAdd)
	{
		T[] newArray = new T[original.Length + arrayToAdd.Length];
		for (int i = 0; i < original.Length; i++)
		{
			newArray[i] = original[i];
		}

		for (int i = original.Length; i < newArray.Length; i++)
		{
			newArray[i] = arrayToAdd[i - original.Length];
		}

		return newArray;
	}
	
	//remove overloading
	public static T[] RemoveItemInArray<T>(this T[] original, int id)
	{
		T[] newArray = new T[original.Length - 1];
		// Items before id are copied as they are and the rest shift down one: removing index 1
		// from [a,b,c] gives [a,c].
		for (int i = 0; i < original.Length - 1; i++)
		{
			if (i < id)
			{
				newArray[i] = original[i];
			}
			else
			{
				newArray[i] = original[i+1];
			}
		}
		return newArray;
	}
	
	//Increase
	public static T[] AddItemArrayToArray<T>(this T[] original)
	{
		// Grows the array by one slot, left at the element type's default value.
		T[] newArray = new T[original.Length + 1];
		for (int i = 0; i < original.Length; i++)
		{
			newArray[i] = original[i];
		}
		return newArray;
	}
}
