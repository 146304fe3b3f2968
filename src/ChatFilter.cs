/// <summary>
/// Masks the words of the nickname filter list (CSReadNickname.m_Filter, loaded from the "filter"
/// table) in a text: every character of a listed word becomes '*'. Before the list is loaded, or
/// after it is removed, the text is returned unchanged.
/// </summary>
public static class ChatFilter
{
	public static string Filter(string text)
	{
		if (string.IsNullOrEmpty(text) || CSReadNickname.s_instance == null || CSReadNickname.s_instance.m_Filter == null)
		{
			return text;
		}

		BloomFilter.Filter<string> words = CSReadNickname.s_instance.m_Filter;
		char[] result = text.ToCharArray();

		// The list can only be asked about whole words, so every substring is looked up; at each
		// start the longest listed word is masked.
		for (int start = 0; start < text.Length; start++)
		{
			for (int length = text.Length - start; length > 0; length--)
			{
				if (words.Contains(text.Substring(start, length)))
				{
					for (int i = start; i < start + length; i++)
					{
						result[i] = '*';
					}
					break;
				}
			}
		}

		return new string(result);
	}
}
