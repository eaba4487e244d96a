using UnityEngine;

/// <summary>
/// Pages of a horizontally scrolled panel: keeps the page count and the current page, shown as
/// "page/count".
/// </summary>
public class ScrollPageController : MonoBehaviour
{
    public UILabel PageLabel;
    public UICenterOnChild PageContainer;

    public delegate void PageChange(int index);

    public event PageChange PageChangeEvent;

    private int _pageCount;
    private int _page;

    public void ResetPageCount(int count)
    {
        _pageCount = count;
        _page = Mathf.Clamp(_page, 0, Mathf.Max(count - 1, 0));
        PageLabel.text = (_page + 1) + "/" + _pageCount;
        if (PageChangeEvent != null)
        {
            PageChangeEvent(_page);
        }
    }
}
