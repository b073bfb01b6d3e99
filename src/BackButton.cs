/*
 * Keeps a static list of enabled back buttons and, on a back press, clicks the most recently
 * enabled one unless IsActive is false.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BackButton : MobileBehaviour
{
    public static bool IsActive = true;

    private static List<BackButton> backButtons = new List<BackButton>();

    void OnEnable()
    {
        // The Contains check keeps a button from being listed twice.
        if (!backButtons.Contains(this)) backButtons.Add(this);
    }

    void OnDisable()
    {
        if (backButtons.Contains(this)) backButtons.Remove(this);
    }

    protected override void OnBackPressed()
    {
        if (IsActive && backButtons.Count > 0)
            backButtons[backButtons.Count - 1].GetComponent<Button>().onClick.Invoke();
    }
}
