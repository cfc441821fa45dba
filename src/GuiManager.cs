/*
 * Switches UI screens by panel alpha. FadeOutAll stacks the visible panels (alpha above zero) and
 * hides every active panel, FadeInAShitTone shows the given ones, and GoBack reshows the most
 * recently stacked set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuiManager : ALRORIOSingleton<GuiManager>
{
    // Each time the panels are faded out, the ones that were showing are kept here for GoBack.
    private readonly Stack<UIPanel[]> _shownBefore = new Stack<UIPanel[]>();

    public void FadeOutAll()
    {
        var shown = FindObjectsOfType<UIPanel>().Where(p => p.alpha > 0f).ToArray();
        // Nothing is pushed when no panel shows, so the stack never holds an empty set.
        if (shown.Length > 0)
        {
            _shownBefore.Push(shown);
        }
        HideAll();
    }

    public void FadeInAShitTone(params UIPanel[] panels)
    {
        foreach (var panel in panels)
        {
            panel.alpha = 1f;
        }
    }

    public void GoBack()
    {
        if (_shownBefore.Count == 0)
        {
            return;
        }
        HideAll();
        FadeInAShitTone(_shownBefore.Pop());
    }

    private void HideAll()
    {
        foreach (var panel in FindObjectsOfType<UIPanel>())
        {
            panel.alpha = 0f;
        }
    }
}
