using System.Text.RegularExpressions;

/// <summary>
/// Builds the backlog text: NGUI coloured lines of the rows read so far and of the choices made.
/// </summary>
public static class csStoryHistoryConverter
{
	public static string HistoryInit()
	{
		return string.Empty;
	}

	public static string HistoryFooter()
	{
		return string.Empty;
	}

	public static string MakeSelectLine(SelectData data)
	{
		// A null choice, such as one not found, adds nothing.
		return data == null ? string.Empty : "> " + data.text + "\n\n";
	}

	/// <summary>
	/// Name colours only the name, Content only the content, NameAndContent both; an empty
	/// nameColor adds no colour, and an empty name yields the content alone.
	/// </summary>
	public static string MakeLine(string name, string content, string nameColor, csStoryHistoryPopup.ColorTypes colorType)
	{
		bool isColor = !string.IsNullOrEmpty(nameColor);
		if (isColor && colorType != csStoryHistoryPopup.ColorTypes.Name)
		{
			content = "[" + nameColor + "]" + content + "[-]";
		}
		if (string.IsNullOrEmpty(name))
		{
			return content + "\n\n";
		}
		if (isColor && colorType != csStoryHistoryPopup.ColorTypes.Content)
		{
			name = "[" + nameColor + "]" + name + "[-]";
		}
		return name + "\n" + content + "\n\n";
	}

	/// <summary>
	/// Drops the scenario's inline codes (@f:N@, @:N@, @d:@).
	/// </summary>
	public static string DecodeHistory(string history)
	{
		// For example, "a@f:12@b@d:@c" becomes "abc"; "@12@" and "@f3@" are removed as well.
		return Regex.Replace(history, "@f?:?[0-9]+@|@d:@", string.Empty);
	}
}
