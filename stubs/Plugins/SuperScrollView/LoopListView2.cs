// Replacement of the SuperScrollView plug-in: the looping list view and its items.
using UnityEngine;

namespace SuperScrollView
{
    public class LoopListView2 : MonoBehaviour { }
    public class LoopListViewItem2 : MonoBehaviour { }
}
