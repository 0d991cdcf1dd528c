/*
 * Modal dialog for editing the comment stored for another player in the blacklist or contacts. The
 * constructor keeps the user id and current description and hooks CheckSize to comment edits, and
 * Clean unhooks it. UpdateControls fills the localized captions, loads the description into the
 * text and refreshes the remaining-characters counter. SaveClick sends the new text only when it
 * differs from the stored description, choosing the blacklist or contacts call by the dialog's
 * "type" value, and then closes the dialog the same way CancelClick does.
 */
using UnityEngine;

public class BlacklisrUserCommentControl : DialogControl
{
  /// <summary>
  /// Used only for the remaining-characters display; longer text is not trimmed here.
  /// </summary>
  private const int MaxCharacters = 255;

  private readonly int _userId;
  private readonly string _description;

  private readonly EZData.Property<string> _privateCharactarsCaptionProperty = new EZData.Property<string>();
  public BlacklisrUserCommentControl(int userId, string description)
    : base("EnemyPlayerPanel/Modal/InputCommentControl2")
  {
    _userId = userId;
    _description = description;
    CommentTextProperty.OnChange += CheckSize;
  }

  public EZData.Property<string> CharactarsCaptionProperty
  {
    get { return _privateCharactarsCaptionProperty; }
  }

  public string CharactarsCaption
  {
    get { return CharactarsCaptionProperty.GetValue(); }
    set { CharactarsCaptionProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateCharactersCountProperty = new EZData.Property<string>();
  public EZData.Property<string> CharactersCountProperty
  {
    get { return _privateCharactersCountProperty; }
  }

  public string CharactersCount
  {
    get { return CharactersCountProperty.GetValue(); }
    set { CharactersCountProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateSaveButtonTextProperty = new EZData.Property<string>();
  public EZData.Property<string> SaveButtonTextProperty
  {
    get { return _privateSaveButtonTextProperty; }
  }

  public string SaveButtonText
  {
    get { return SaveButtonTextProperty.GetValue(); }
    set { SaveButtonTextProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();
  public EZData.Property<string> CancelButtonTextProperty
  {
    get { return _privateCancelButtonTextProperty; }
  }

  public string CancelButtonText
  {
    get { return CancelButtonTextProperty.GetValue(); }
    set { CancelButtonTextProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateCommentTextProperty = new EZData.Property<string>();
  public EZData.Property<string> CommentTextProperty
  {
    get { return _privateCommentTextProperty; }
  }

  public string CommentText
  {
    get { return CommentTextProperty.GetValue(); }
    set { CommentTextProperty.SetValue(value); }
  }

  public override Point PreferableSize
  {
    get { return new Point(530, 316); }
  }
  /// <summary>
  /// Unhooks the handler added in the constructor before the base cleanup.
  /// </summary>
  public override void Clean()
  {
    CommentTextProperty.OnChange -= CheckSize;
    base.Clean();
  }

  protected override void UpdateControls()
  {
    base.UpdateControls();
    CancelButtonText = Language.Common.Cancel;
    SaveButtonText = Language.Common.Save;
    CharactarsCaption = Language.Information_AboutOtherPlayers_Dialog.CommentContact; 
    CommentText = _description;
    CheckSize();
  }

  public void SaveClick()
  {   
    // Unchanged text sends nothing and leaves the dialog open.
    if (_description != CommentText)
    {
      if (Data.Get<UserInfoDialogType>("type") == UserInfoDialogType.Blacklist)
      {
        CoreBase.Server.BlackList.UpdateBlackuser(_userId, CommentText);
      }
      else
      {
        CoreBase.Server.Contacts.UpdateContact(_userId, CommentText);
      }
      CancelClick();
    }
    
  }
  public void CancelClick()
  {
    SoundManager.Instance.PlaySoundByName("window_close", false);
    PanelManager.Back();
  }

  private void CheckSize()
  {
    // Shows the characters left, clamped at 0: 200 characters shows "55", and 300 shows "0".
    CharactersCount = CommentText.Length > MaxCharacters ? "0" : (MaxCharacters - CommentText.Length).ToString();
  }

}
