/*
 * Declares an abstract right side menu UI layer whose subclasses must supply their own listener
 * removal.
 */
namespace DRAVAVAN.Frontpage.UI
{
    using Altetia.UI;

    [UILayer("SIDE MENU RIGHT")]
    public abstract class AbstractSideMenuRight : BaseFrontpageUI
    {
        public abstract void RemoveListeners();
    }
}
