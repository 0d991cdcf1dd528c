/*
 * An immutable pairing of a rune fragment with a count, fixed at construction.
 */
using Data;

public class FragmentElementModel
{
    public DictionaryInfo.RuneFragment Fragment { get; private set; }

    public int Count { get; private set; }

    public FragmentElementModel(DictionaryInfo.RuneFragment fragment, int count)
    {
        Fragment = fragment;
        Count = count;
    }
}
