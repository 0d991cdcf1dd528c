/*
 * Builds one language tile per known language and marks the current language as active. A click on
 * a different language opens LanguageApplyDialog with that language. The tiles are kept in _tiles
 * so every click can reset their highlighting.
 */
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once InconsistentNaming
internal class LanguageListContent : DynamicControl
{
	private List<LanguageListItem> _tiles;

	public LanguageListContent()
		: base("LanguageSelectPanel")
	{
	}

	public override Transform ContentTransform
	{
		get { return base.Instance.transform.Find("Table"); }
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform);
			// Width is fixed at 768; height is the table's rounded height plus 90, e.g. 410.6
			// gives 411 + 90 = 501.
			return new Point(768, Mathf.RoundToInt(bounds.size.y) + 90);
		}

	}

	public virtual void ClickApply()
	{
		SoundManager.Instance.PlaySoundByName("click_base", false);
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		string[] knownLanguages = LanguageInitializer.knownLanguages;
		string currentLang = LanguageInitializer.currentLang;

		_tiles = new List<LanguageListItem>();

		for (int i = 0; i < knownLanguages.Length; i++)
		{
			LanguageListItem item = new LanguageListItem(knownLanguages[i], knownLanguages[i] == currentLang);
			item.OnClickEvent += OnClick;
			AddChild(item);
			_tiles.Add(item);
		}
	}

	protected virtual void OnClick(string language)
	{
		SoundManager.Instance.PlaySoundByName("click_base", false);
		foreach (var item in _tiles)
		{
			// Highlighting always follows the current language, not the clicked one; the clicked
			// language is only passed on to the apply dialog.
			item.IsActive = item.Language == LanguageInitializer.currentLang;
		}
		if (LanguageInitializer.currentLang == language)
			return;

		PanelData panelData = new PanelData();
		panelData.Set("currentLanguage", language);
		PanelManager.Instance.OpenPanel(typeof(LanguageApplyDialog), panelData, -1);
	}
}
