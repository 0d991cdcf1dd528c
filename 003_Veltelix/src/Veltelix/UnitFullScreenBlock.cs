/*
 * A full-screen unit block whose top border is left out by an empty override.
 */
namespace Veltelix {
public class UnitFullScreenBlock : global::UnitFullScreenBlock
{
    public UnitFullScreenBlock(string skin)
        : base(skin)
    {
    }

    protected override void AddTopBorder()
    {
    }
}
}
