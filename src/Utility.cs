using UnityEngine;

public class Utility
{
	public static int getRandomSign()
	{
		return Random.Range(0, 2) == 0 ? -1 : 1;
	}

	/// <summary>
	/// The value moved by a random share of itself up to deviation, e.g. 10 with 0.03 gives 9.7 to
	/// 10.3.
	/// </summary>
	public static float getRandomDeviation(float value, float deviation)
	{
		return value * (1 + Random.Range(-deviation, deviation));
	}

	/// <summary>
	/// The value plus that percent of it: 0.45 with -5 gives 0.4275, 5 with -25 gives 3.75.
	/// </summary>
	public static float AddPercent(float percent, float value)
	{
		return value + value * percent / 100f;
	}

	public static string Truncate(string text, int maxLength)
	{
		return text.Length <= maxLength ? text : text.Substring(0, maxLength);
	}

	/// <summary>
	/// Breaks the text at spaces into lines of at most maxCharPerLine characters; a longer word keeps
	/// a line of its own.
	/// </summary>
	public static string Break(string text, int maxCharPerLine)
	{
		string result = string.Empty;
		int lineLength = 0;
		foreach(string word in text.Split(' '))
		{
			if(lineLength > 0 && lineLength + 1 + word.Length > maxCharPerLine)
			{
				result += "\n";
				lineLength = 0;
			}
			else if(lineLength > 0)
			{
				result += " ";
				lineLength++;
			}
			result += word;
			lineLength += word.Length;
		}
		return result;
	}
}
