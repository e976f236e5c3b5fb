// Stand-in for the NGUI plug-in parts the game uses: UIPopupList (items, value, onChange, current,
// Clear), EventDelegate (Add, Execute) and Localization (knownLanguages read from the header row of
// the text asset Resources/Localization, resourceLanguage kept in PlayerPrefs).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    // The list whose onChange callbacks are running; null outside them.
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string selected;

    // Setting a different value runs onChange with current set to this list.
    public string value
    {
        get { return selected; }
        set
        {
            if (selected == value)
                return;
            selected = value;
            UIPopupList previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    public void Clear()
    {
        items.Clear();
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    // Adds the callback unless the same one is already in the list.
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
            return;
        foreach (EventDelegate d in list)
        {
            if (d.callback == callback)
                return;
        }
        list.Add(new EventDelegate(callback));
    }

    public void Execute()
    {
        callback();
    }

    // Runs every delegate in the list; a callback that changes the list does not disturb this pass.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate d in list.ToArray())
            d.Execute();
    }
}

public static class Localization
{
    static string[] languages;
    static string chosen;

    // The language columns of the Localization CSV (header cells after the key column); null when the
    // asset is missing or has no language column.
    public static string[] knownLanguages
    {
        get
        {
            if (languages == null)
                languages = ReadHeader();
            return languages;
        }
    }

    // The chosen language, kept in PlayerPrefs; the first known language until one is set.
    public static string resourceLanguage
    {
        get
        {
            if (chosen == null)
                chosen = PlayerPrefs.GetString("Language", null);
            if (chosen != null)
                return chosen;
            string[] known = knownLanguages;
            return known != null ? known[0] : null;
        }
        set { chosen = value; PlayerPrefs.SetString("Language", value); }
    }

    static string[] ReadHeader()
    {
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null || string.IsNullOrEmpty(asset.text))
            return null;
        string text = asset.text.TrimStart('\uFEFF');
        int end = text.IndexOfAny(new[] { '\r', '\n' });
        List<string> cells = SplitCsvLine(end < 0 ? text : text.Substring(0, end));
        if (cells.Count < 2)
            return null;
        cells.RemoveAt(0);
        return cells.ToArray();
    }

    // Splits one CSV line on commas; a cell in double quotes may hold commas and "" for a quote.
    static List<string> SplitCsvLine(string line)
    {
        var cells = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { cells.Add(cell.ToString()); cell.Length = 0; }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells;
    }
}
