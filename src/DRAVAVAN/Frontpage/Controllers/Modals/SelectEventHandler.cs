namespace DRAVAVAN.Frontpage.Controllers.Modals
{
    /// <summary>
    /// delegate for selecting a particular modal item.
    /// </summary>
    public delegate void SelectEventHandler(object sender);   
}
