/// <summary>
/// A toggle that collapses or expands an ICompressableBlock and keeps the state in PlayerPrefs
/// under the block's PrefsKey, stored as 1 or 0. On creation it restores the saved value and pushes
/// it to the block; when nothing is saved, it defaults to compressed. Each click flips the flag and
/// updates the block again.
/// </summary>
public class CompetitionCompressButton : DynamicControl
{
    private readonly ICompressableBlock _compressableBlock;
    public CompetitionCompressButton(ICompressableBlock compressableBlock)
        : base("Competitions/CompetitionCompressButton")
    {
        _compressableBlock = compressableBlock;
    }
    private readonly EZData.Property<bool> _privateCompressedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CompressedProperty
    {
        get
        {
            return _privateCompressedProperty;
        }
    }
    public bool Compressed
    {
        get
        {
            return CompressedProperty.GetValue();
        }
        set
        {
            CompressedProperty.SetValue(value);
            UnityEngine.PlayerPrefs.SetInt(_compressableBlock.PrefsKey, value ? 1 : 0);
        }
    }
    public void CompressClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // The flag flip and the block's text update are both made between LockUpdate() and
        // LockUpdate(false).
        LockUpdate();
        Compressed = !Compressed;
        _compressableBlock.UpdateText(Compressed);
        LockUpdate(false);
    }

    protected override void CreateControls()
    {
        // The value is assigned through the Compressed setter, so the default of 1 is written back
        // to PlayerPrefs on the first creation.
        Compressed = UnityEngine.PlayerPrefs.GetInt(_compressableBlock.PrefsKey, 1) == 1;
        _compressableBlock.UpdateText(Compressed);
    }
}
