/*
 * Shows one line of article copy in a cell label and starts with the close button hidden; the
 * controller argument is not read here.
 */
using TMPro;
using UnityEngine;
using Altetia.Core;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Controllers.Views;

public class ArticleCell : KMonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI m_lblCellCopy;
    [SerializeField]
    FPButton m_btn;
    [SerializeField]
    FPButton m_btnClose;
    [SerializeField]
    GameObject m_cell;

    public void InitCell(string copy, HomeViewController controller)
    {
        m_lblCellCopy.text = copy;
        m_btnClose.gameObject.SetActive(false);
    }

    public override void Awake()
    {
        base.Awake();
    }
             
    protected override void DisposeSelf()
    {
        base.DisposeSelf();
    }
}
