/*
 * Builds the item shop's empty-category message as a 1-by-1 spacer followed by a flexible-height
 * message block, then calls ShowEmptyMessage(false) so it starts hidden.
 */
using UnityEngine;

namespace Veltelix
{
    public class ItemShopContentContainerized : global::ItemShopContentContainerized
    {
        protected override void CreateEmptyMessage()
        {
            _messageSpacing = new SpacingControl(1, 1);
            AddChild<SpacingControl>(_messageSpacing);

            _message = new MessageBlock(Language.Items_Store_Dialog.YouDontHaveItemsOfThisCategory);
            _message.IsFlexibleHeight = true;
            AddChild<MessageBlock>(_message);

            ShowEmptyMessage(false);
        }
    }
}
