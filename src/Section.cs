public enum IntCondition
{
	Equal
}

/// <summary>
/// A value for a key, such as a colour for a rank.
/// </summary>
[System.Serializable]
public class Section<TValue, TKey>
{
	public TKey key;
	public TValue value;

	/// <summary>
	/// The value of the first section whose key meets the condition against key, else fallback.
	/// </summary>
	public static TValue GetValue(Section<TValue, TKey>[] sections, TKey key, IntCondition condition, TValue fallback)
	{
		foreach (var section in sections)
		{
			if (condition == IntCondition.Equal && Equals(section.key, key))
			{
				return section.value;
			}
		}
		return fallback;
	}
}
