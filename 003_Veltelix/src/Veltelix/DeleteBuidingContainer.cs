/*
 * Passes Point(566, 500) to the base container. After the base controls are built, it appends a
 * destroy block resolved through IoCSetup and then a disassemble block constructed directly.
 */
namespace Veltelix
{
    public class DeleteBuidingContainer : global::DeleteBuidingContainer
    {

        #region Constructors
        
        public DeleteBuidingContainer() : base(new Point(566, 500))
        {
        }

        #endregion

        #region Methods

        protected override void CreateControls()
        {
            base.CreateControls();
            AddChild<DeleteBuildingDestroyBlock>(IoCSetup.Resolve<DeleteBuildingDestroyBlock>());
            AddChild<DeleteBuildingDisassembleBlock>(new DeleteBuildingDisassembleBlock());
        }
        
        #endregion
    }
}
