/*
 * Header block of throne winner presents, with its title bound at construction. ContentTransform
 * returns the child named "content" instead of the base's.
 */
using EZData;

using UnityEngine;

public class ThroneWinnerPresentsSystemMailControl : SystemCommonBlock {
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public ThroneWinnerPresentsSystemMailControl(string title) : base("ThroneWinner/ThroneWinnerPresentsSystemMailControl") {
        Title = title;
    }

    public Property<string> TitleProperty       { get { return _privateTitleProperty; } }

    public string Title {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public override Transform ContentTransform  { get { return Find("content"); } }
}
