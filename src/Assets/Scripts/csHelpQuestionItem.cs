/*
 * Builds a help-question row from a prefab, shows its title, and reports the row's index to
 * subscribers when OnSelectItem is called.
 */
using UnityEngine;

public class csHelpQuestionItem : MonoBehaviour
{
    public delegate void SelectedItem(int index);
    public event SelectedItem evSelectedItem = null;

    int _index = -1;
    string _title = string.Empty;
    [SerializeField] UILabel _titleLabel = null;

    /// <summary>
    /// Init runs here before Unity calls Start, so Start writes the stored title to the label
    /// again.
    /// </summary>
    public static csHelpQuestionItem GetItem(GameObject parent,int index, string title)
    {
        string name = "Project/Detect/Prefabs/Help/HelpQuestionItem";
        GameObject obj = csAssistFunc.LoadResObj(parent, name);
        csHelpQuestionItem item = obj.GetComponent<csHelpQuestionItem>();
        item.Init(index,title);

        return item;
    }

    void Start()
    {
        _titleLabel.text = _title;
    }

    void OnDestroy()
    {
        evSelectedItem = null;
    }

    private void Init(int index, string title)
    {
        _index = index;
        _title = title;
        _titleLabel.text = title;
    }

    /// <summary>
    /// Passes the index given at creation; with no subscriber, nothing happens.
    /// </summary>
    public void OnSelectItem()
    {
        if (evSelectedItem != null)
        {
            evSelectedItem(_index);
        }
    }
}
