/*
 * Rune fragment element whose preferred size is fixed at Point(152, 254, 0), whatever fragment or
 * count it shows.
 */
namespace Veltelix
{
    public class FragmentElementContent : global::FragmentElementContent
    {
        #region Constructors

        public FragmentElementContent(DictionaryInfo.RuneFragment fragment, int count): base(fragment, count)
        {
        }

        #endregion

        #region Properties

        public override Point PreferableSize
        {
            get { return new Point(152, 254, 0); }
        }

        #endregion
    }
}
