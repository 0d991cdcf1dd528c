/*
 * Lays items into a scroll as centred horizontal rows holding at most maxItemsInLine items each.
 * Each item is built through the caller's builder, and null results are skipped. A row is opened
 * only when an item needs it, and line spacing goes in before every row after the first. Item
 * spacing follows each item that does not fill its row. After the loop, a partly filled last row
 * is padded with blob controls up to the row width; the spacing hooks return null unless a
 * subclass overrides them.
 */
using System;
using System.Collections.Generic;

public class CouncilListGridFiller : ICouncilListFiller
{
    private int _maxItemsInLine;

    public CouncilListGridFiller(int maxItemsInLine)
    {
        _maxItemsInLine = maxItemsInLine;
    }

    void ICouncilListFiller.Fill<T>(Scroll scroll, IEnumerable<T> items, Func<T, DynamicControl> itemBuilder, Func<DynamicControl> blobBuilder)
    {
        HorizontalLayout currentHorizontalLayout = null;
        int maxItemsInLine = _maxItemsInLine;
        int currentLineItemNumber = 0;
        // Marks the first row, which gets no line spacing before it.
        bool firstLine = true;

        foreach (T item in items)
        {
            DynamicControl itemControl = itemBuilder(item);
            if (itemControl == null)
                continue;

            if (currentHorizontalLayout == null)
            {
                if (!firstLine)
                {
                    // Adding lines spacing
                    DynamicControl linesSpaceControl = CreateLinesSpacing();
                    if (linesSpaceControl != null)
                        scroll.AddChild(linesSpaceControl);
                }
                firstLine = false;
                // Rows are created lazily, so a count that fills the last row exactly leaves no
                // empty trailing row.
                currentHorizontalLayout = scroll.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
            }

            // Adding item into item layout
            currentHorizontalLayout.AddChild(itemControl);
            currentLineItemNumber += 1;
            // With a max of 3 and 7 items this gives rows of 3, 3 and 1. A max of 1 or less closes
            // a row after every item.
            if (currentLineItemNumber >= maxItemsInLine)
            {
                // Preparing for a new line
                currentHorizontalLayout = null;
                // The counter is reset here, so after the loop it holds how many items the open
                // last row contains.
                currentLineItemNumber = 0;

            }
            else
            {
                // Adding items spacing
                currentHorizontalLayout.AddChild(CreateItemsSpacing());
            }
        }

        if (currentHorizontalLayout != null)
        {
            if (blobBuilder != null)
            {
                // Example: a max of 3 with 1 item in the last row adds 2 blobs. A row closed by
                // the loop leaves the layout null, so nothing is padded.
                for (int i = currentLineItemNumber; i < maxItemsInLine; i++)
                {
                    DynamicControl blobControl = blobBuilder();
                    // A null blob is skipped but still uses one of the padding slots.
                    if (blobControl == null)
                        continue;

                    currentHorizontalLayout.AddChild(blobControl);
                }
            }
        }
    }

    protected virtual DynamicControl CreateItemsSpacing()
    {
        return null;
    }

    protected virtual DynamicControl CreateLinesSpacing()
    {
        return null;
    }
}
