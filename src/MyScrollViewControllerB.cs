/*
 * Implements a recycled vertical grid inside a ScrollRect: the content is sized for every row up
 * front, but only a window of rows is instantiated, each row being _columnMax clones of a template
 * cell. Start builds that window and subscribes to scrolling. Each scroll event turns the content
 * offset into a row index, and OnItemListChange moves rows that fell out of the window into
 * tempItemList and reuses those objects for rows that entered it. _dictToShowingItem maps a
 * 1-based row number to its cells, and lastIndex remembers the previous index, so scroll handling
 * relies on Start having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyScrollViewControllerB : MonoBehaviour
{
    public ScrollRect _scrollRect;

    public RectTransform _viewRect;
    public RectTransform _content;

    public GameObject _item;

    public int _itemAllRowCount = 100;
    /// <summary>
    /// Rows kept beyond each edge of the visible area; twice this is added to the number of rows
    /// created.
    /// </summary>
    public int _hideRowCount = 2;
    public int _columnMax = 3;

    /// <summary>
    /// Rows that one viewport height covers, rounded up; set in Start.
    /// </summary>
    private int _showRowCount;

    public RectOffset _itemPadding;
    public RectOffset _contentPadding;

    /// <summary>
    /// Template size plus padding, that is, the distance between neighbouring cells; every position
    /// and row index is derived from it.
    /// </summary>
    private Vector2 _itemSize;

    /// <summary>
    /// Maps a row number (1-based, row 1 at the top) to that row's cells; a row has an entry while
    /// its cells sit at that row's position.
    /// </summary>
    private Dictionary<int, List<GameObject>> _dictToShowingItem = new Dictionary<int, List<GameObject>>();
    /// <summary>
    /// Cells taken from rows that left the window and are waiting for reuse; they are not
    /// deactivated, so they stay at their old position until reassigned.
    /// </summary>
    private List<GameObject> tempItemList = new List<GameObject>();

    /// <summary>
    /// Row index of the last handled scroll step; it starts at 0, which is the index of the top
    /// position.
    /// </summary>
    private int lastIndex;
    // Use this for initialization
    void Start()
    {
        // The template is always the child named Item, replacing any Inspector value; clones are
        // parented to _content, not to this object.
        _item = transform.Find("Item").gameObject;

        //得到 Cell 的大小
        _itemSize = _item.GetComponent<RectTransform>().sizeDelta;
        // Padding widens the pitch, not the cell: an 80-high cell with 10 top and 10 bottom
        // padding gets rows 100 apart.
        _itemSize.x += _itemPadding.left + _itemPadding.right;
        _itemSize.y += _itemPadding.top + _itemPadding.bottom;

        //一屏显示的 Cell 行数
        _showRowCount = Mathf.CeilToInt(_viewRect.sizeDelta.y / _itemSize.y);

        //设置 Content 的大小，这样就能滚动了。是手动控制而不是自动的。
        //手动控制就能知道每一行的对应的 Cell 的对象了。
        _content.sizeDelta = new Vector2(_content.sizeDelta.x, _itemSize.y * _itemAllRowCount);

        //监听滚动事件，进行移动
        _scrollRect.onValueChanged.AddListener(OnScrollRectValueChange);

        //创建可显示、可隐藏的 Cell 的数目
        int createRowCount = (_itemAllRowCount > _showRowCount + _hideRowCount * 2) ? (_showRowCount + _hideRowCount * 2) : _itemAllRowCount;

        // Example: a viewport 450 high, pitch 100 and _hideRowCount 2 give _showRowCount 5, so
        // rows 1..9 are created, unless fewer rows exist in total.
        for (int index = 1; index <= createRowCount; index++)
        {
            List<GameObject> tempList = new List<GameObject>();
            for (int j = 0; j < _columnMax; j++)
            {
                GameObject cell = GameObject.Instantiate(_item, _content);
                // The label is the zero-based item number: row 3, column 1 with 3 columns shows 7.
                cell.transform.Find("Text").GetComponent<Text>().text = ((index - 1) * _columnMax + j).ToString();
                // x centres the row on the content's anchor, so with 3 columns the offsets are -1,
                // 0 and 1 pitches; y puts row n at n pitches below the top, so row 1 sits one
                // pitch down.
                cell.GetComponent<RectTransform>().anchoredPosition = new Vector2((j - (_columnMax - 1) / 2.0f) * _itemSize.x, -index * _itemSize.y);
                tempList.Add(cell);
            }
            _dictToShowingItem.Add(index, tempList);
        }
        foreach (var key in _dictToShowingItem.Keys)
        {
            Debug.Log("------------------ key = " + key);
        }
        lastIndex = 0;
    }

    /// <summary>
    /// Offsets past either end of the scrollable range, 0 to content height minus viewport height,
    /// are ignored, so the index stays between 0 and the last reachable row.
    /// </summary>
    private void OnScrollRectValueChange(Vector2 vect)
    {
        //content超出范围了。不再改变
        if (_content.anchoredPosition.y < 0 || _content.anchoredPosition.y > _content.sizeDelta.y - _viewRect.sizeDelta.y)
        {
            Debug.Log("超出范围了，不变化！");
            return;
        }
        // Rows scrolled past, rounded up: offset 250 with pitch 100 gives 3, and offset 0 gives 0.
        int index = Mathf.CeilToInt(_content.anchoredPosition.y / _itemSize.y);//当前滚动的位置对应的 Cell 的下标
        OnItemListChange(index);
    }

    //根据滚动的数值更改所要显示的 Cell 对象
    private void OnItemListChange(int index)
    {
        //如果下标没有变化，就不进行更改
        if (lastIndex == index)
        {
            // Scrolling within one row pitch leaves the index unchanged and costs no work.
            return;
        }

        Debug.Log("index = " + index);
        //要隐藏的Cell的范围
        int beginIndex = index - _hideRowCount;
        // For index 3 with 2 buffer rows and 5 visible rows this gives beginIndex 1 and endIndex
        // 9.
        int endIndex = index + _hideRowCount + _showRowCount - 1;
        // The direction decides which side is released: a growing index frees rows above the
        // window, and a shrinking one frees rows below it.
        if (lastIndex < index)
        {
            // Scans a window-sized span just above beginIndex; index 8 gives beginIndex 6,
            // endIndex 14, and scans rows -3 to 5.
            Debug.Log("往上移动！");
            //向上移动，遍历要隐藏的每个Cell
            for (int i = beginIndex - (_hideRowCount * 2 + _showRowCount); i < beginIndex; i++)
            {
                //如果i在字典中，说明要被隐藏掉。
                if (_dictToShowingItem.ContainsKey(i))
                {
                    //得到字典中的值
                    List<GameObject> cellList = null;
                    // The entry is removed, but its cells are only queued, so each GameObject
                    // stays alive for reuse.
                    _dictToShowingItem.TryGetValue(i, out cellList);
                    //删除此键值记录
                    _dictToShowingItem.Remove(i);
                    //将要隐藏的item装入临时列表
                    for (int j = 0; j < cellList.Count; j++)
                    {
                        tempItemList.Add(cellList[j]);
                    }
                    Debug.Log("tempItemList.cout = " + tempItemList.Count);
                }
                else
                {
                    Debug.Log("key = " + i + " 不存在！");
                }
            }

            // Fills rows beginIndex up to endIndex - 1; rows already present keep their cells, so
            // only rows that just entered are touched.
            for (int i = beginIndex; i < endIndex; i++)
            {
                //边界判断
                if (i <= 0 || i > _itemAllRowCount)
                {
                    // Skips rows outside the content; the rest of the window is still handled.
                    continue;
                }

                //将要显示但不在字典里的重新赋值
                if (!_dictToShowingItem.ContainsKey(i))
                {
                    Debug.Log("改变ITem的位置");
                    List<GameObject> tempList = new List<GameObject>();
                    for (int j = 0; j < _columnMax; j++)
                    {
                        //数量不够的时候进行实例化补齐
                        if (tempItemList.Count == 0)
                        {
                            Debug.Log("实例化的Item不够用了！！");
                            // The pool runs dry when more rows enter than left; the new clone
                            // joins the pool and is used at once.
                            tempItemList.Add(GameObject.Instantiate(_item, _content));
                        }

                        //查找可用的Item
                        GameObject cell = tempItemList[0];
                        cell.transform.Find("Text").GetComponent<Text>().text = ((i - 1) * _columnMax + j).ToString();
                        cell.GetComponent<RectTransform>().anchoredPosition = new Vector2((j - (_columnMax - 1) / 2.0f) * _itemSize.x, -i * _itemSize.y);
                        tempList.Add(cell);
                        // Cells are taken from the front, so reused objects go out in the order
                        // their rows were released.
                        tempItemList.RemoveAt(0);
                    }
                    _dictToShowingItem.Add(i, tempList);
                }
            }

        }
        else
        {
            // Mirror case that releases the 2 × _hideRowCount rows just below endIndex: going from
            // index 5 to 4 gives endIndex 10 and frees rows 14 down to 11.
            Debug.Log("往下移动！");
            //向下移动，遍历要隐藏的每个Cell
            for (int i = endIndex + _hideRowCount * 2; i > endIndex; i--)
            {
                //如果i在字典中，说明要被隐藏掉。
                if (_dictToShowingItem.ContainsKey(i))
                {
                    //得到字典中的值
                    List<GameObject> cellList = null;
                    _dictToShowingItem.TryGetValue(i, out cellList);
                    //删除此键值记录
                    _dictToShowingItem.Remove(i);
                    //将要隐藏的item装入临时列表
                    for (int j = 0; j < cellList.Count; j++)
                    {
                        tempItemList.Add(cellList[j]);
                    }
                    Debug.Log("tempItemList.cout = " + tempItemList.Count);
                }
                else
                {
                    Debug.Log("key = " + i + " 不存在！");
                }
            }

            // Fills from endIndex down to beginIndex + 1, bottom row first; for index 4 that is
            // rows 10 down to 3.
            for (int i = endIndex; i > beginIndex; i--)
            {
                //边界判断
                if (i <= 0 || i > _itemAllRowCount)
                {
                    continue;
                }

                //将要显示但不在字典里的重新赋值
                if (!_dictToShowingItem.ContainsKey(i))
                {
                    Debug.Log("改变ITem的位置");
                    List<GameObject> tempList = new List<GameObject>();
                    for (int j = 0; j < _columnMax; j++)
                    {
                        //数量不够的时候进行实例化补齐
                        if (tempItemList.Count == 0)
                        {
                            Debug.Log("实例化的Item不够用了！！");
                            tempItemList.Add(GameObject.Instantiate(_item, _content));
                        }

                        //查找可用的Item
                        GameObject cell = tempItemList[0];
                        cell.transform.Find("Text").GetComponent<Text>().text = ((i - 1) * _columnMax + j).ToString();
                        cell.GetComponent<RectTransform>().anchoredPosition = new Vector2((j - (_columnMax - 1) / 2.0f) * _itemSize.x, -i * _itemSize.y);
                        tempList.Add(cell);
                        tempItemList.RemoveAt(0);
                    }
                    _dictToShowingItem.Add(i, tempList);
                }
            }
        }
        // Reached after every handled scroll step.
        lastIndex = index;
    }
}
