using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// The in-game browser of the help pages. There is no web view on this device: a page is opened
/// outside the game, and the control keeps the pages visited so that Back returns through them.
/// </summary>
public class NativeBrowerControl : DynamicControl
{
	private readonly Stack<string> _history = new Stack<string>();
	private readonly Property<string> _privateUrlProperty = new Property<string>();

	public NativeBrowerControl() : base("EmptyControl")
	{
	}

	public Property<string> UrlProperty { get { return _privateUrlProperty; } }

	public string Url
	{
		get { return UrlProperty.GetValue(); }
		private set { UrlProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		Navigate(HelpBlock.HelpUrl);
	}

	public void Navigate(string url)
	{
		if (string.IsNullOrEmpty(url))
			return;
		if (!string.IsNullOrEmpty(Url))
			_history.Push(Url);
		Url = url;
		Application.OpenURL(url);
	}

	/// <summary>
	/// Goes back one page; false when there is none, so the panel closes.
	/// </summary>
	public bool Back()
	{
		if (_history.Count == 0)
			return false;
		Url = _history.Pop();
		return true;
	}
}
