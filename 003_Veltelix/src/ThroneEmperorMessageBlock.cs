/*
 * Measures the caption label on every size query and passes its rounded height to the size
 * controller as messageHeight, so the block follows the text height. Without a label, zero is
 * passed.
 */
using UnityEngine;

public class ThroneEmperorMessageBlock : MessageBlock
{
    /// <summary>
    /// Высота сообщения
    /// </summary>
    private int _messageHeight;

    /// <summary>
    /// Конструктор
    /// </summary>
    public ThroneEmperorMessageBlock(string text) : base(text, "WorldThrone/Presents/ThroneEmperorMessageBlock")
    {
    }
    
    /// <summary>
    /// Предпочтительные размеры
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            UILabel label = this.FindAndGetComponent<UILabel>("Caption");
            _messageHeight = label ? Mathf.RoundToInt(label.localSize.y) : 0;

            _preferableSizeController.SetParameter("messageHeight", _messageHeight);

            return base.PreferableSize;
        }
    }
}
