// Stand-in for TextMeshPro (TMPro, pre-1.0): the font asset a label draws with. It holds no glyphs.
namespace TMPro
{
    public class TextMeshProFont : UnityEngine.Object
    {
    }
}
