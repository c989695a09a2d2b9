using UnityEngine;

/// <summary>
/// 居中分页: content is the scrolled transform and each of its children is one page.
/// </summary>
public class UUICenterOnChild : MonoBehaviour
{
    public Transform content;

    /// <summary>
    /// The page nearest the middle of the view, that is the origin of content's parent, along x.
    /// </summary>
    public int GetCurrentPageIndex()
    {
        int index = 0;
        float nearest = float.MaxValue;
        for (int i = 0; i < content.childCount; i++)
        {
            float distance = Mathf.Abs(content.localPosition.x + content.GetChild(i).localPosition.x);
            if (distance < nearest)
            {
                nearest = distance;
                index = i;
            }
        }
        return index;
    }
}
