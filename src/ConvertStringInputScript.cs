using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Writes its cached text into the TMP_Text beside it, with each {Action} replaced by the key that
/// GameInput binds to that action.
/// </summary>
public class ConvertStringInputScript : MonoBehaviour
{
    [SerializeField] private string cachedText;

    public void SetCachedText(string text)
    {
        cachedText = text;
    }

    public void Parse()
    {
        GetComponent<TMP_Text>().text = Regex.Replace(cachedText ?? "", @"\{(\w+)\}", m => GameInput.GetBindingDisplayName(m.Groups[1].Value) ?? m.Value);
    }
}
