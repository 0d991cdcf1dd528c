/*
 * Jewelry stone element whose preferred size is fixed at Point(152, 236, 0), regardless of class
 * type, stone, name or count.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class JewelryElementContent : global::JewelryElementContent
    {
        #region Constructors

        public JewelryElementContent(MaterialClassType classType, DictionaryInfo.Stone stone, String name, int count) :
            base(classType, stone, name, count)
        {
        }

        #endregion

        #region Properties

        public override Point PreferableSize
        {
            get { return new Point(152, 236, 0); }
        }

        #endregion
    }
}
