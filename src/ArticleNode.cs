/*
 * Write-only properties push article text and font size straight into the serialized TextMeshPro
 * label.
 */
using TMPro;
using UnityEngine;
using Altetia.Core;

public class ArticleNode : KMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_lblArticle;

    public string Article { set { m_lblArticle.text = value; } }
    public float Size { set { m_lblArticle.fontSize = value; } }
}
