
/*
 * Hint content that passes depth and model to the base and uses a fixed arrow Y offset of -30.
 */
namespace Veltelix
{
    public class HintContent : global::HintContent
    {
        public HintContent(int depth, HintTarget model) : 
            base(depth, model)
        {}

        protected override int GetArrowYOffset()
        {
            return -30;
        }
    }
}
