// Replacement of the SuperScrollView plug-in: the looping list view (LoopListView2), its items and its init settings.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SuperScrollView
{
    public enum ItemCornerEnum { LeftTop }

    public class LoopListViewInitParam
    {
        /// <summary>A drag released faster than this (units a second) flicks on past the item it started on.</summary>
        public float mSnapVecThreshold = 100f;
        public static LoopListViewInitParam CopyDefaultInitParam() { return new LoopListViewInitParam(); }
    }

    public class LoopListViewItem2 : MonoBehaviour
    {
        public bool IsInitHandlerCalled { get; set; }
        internal int mItemIndex;
        internal string mPrefabName;
    }

    /// <summary>
    /// Shows the items that overlap its viewport ("Viewport", items under "Viewport/Content"), each made on
    /// demand by the caller's callback and pooled when it leaves. mTop is the list position, in items, at the
    /// viewport's leading edge (left; top when the ScrollRect is not horizontal); sizes come from the
    /// RectTransforms, so a page-sized viewport shows one item and its nearest item is the one moved to.
    /// A count below 0 makes the list endless. The snap events fire in Update, the frame after a move.
    /// </summary>
    public class LoopListView2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Action<LoopListView2, LoopListViewItem2> mOnSnapNearestChanged;
        public Action<LoopListView2, LoopListViewItem2> mOnSnapItemFinished;
        public Action mOnEndDragAction;

        List<LoopListViewItem2> mShown = new List<LoopListViewItem2>();
        Dictionary<string, Stack<LoopListViewItem2>> mPool = new Dictionary<string, Stack<LoopListViewItem2>>();
        Func<LoopListView2, int, LoopListViewItem2> mOnGetItemByIndex;
        LoopListViewInitParam mParam = new LoopListViewInitParam();
        RectTransform mTemplate;
        int mCount, mLastNearest = int.MinValue, mDragFrom;
        int? mSnapTarget;
        double mTop;
        bool mSnapPending, mBuilding, mDragging;

        /// <summary>Runtime state is not copied with the object, as in Unity.</summary>
        protected override void OnCloned()
        {
            mShown = new List<LoopListViewItem2>();
            mPool = new Dictionary<string, Stack<LoopListViewItem2>>();
            mOnGetItemByIndex = null; mOnSnapNearestChanged = mOnSnapItemFinished = null; mOnEndDragAction = null;
            mParam = new LoopListViewInitParam(); mTemplate = null; mSnapTarget = null;
            mCount = 0; mLastNearest = int.MinValue; mTop = 0; mSnapPending = mBuilding = mDragging = false;
        }

        public ScrollRect ScrollRect { get { return GetComponent<ScrollRect>(); } }
        public int ShownItemCount { get { return mShown.Count; } }
        /// <summary>The item whose middle is nearest the viewport's middle.</summary>
        public int CurSnapNearestItemIndex { get { return Clamp((int)Math.Floor(mTop + ViewLength / ItemLength / 2)); } }

        RectTransform Viewport { get { var s = ScrollRect; if (s.viewport == null) s.viewport = (RectTransform)transform.Find("Viewport"); return s.viewport; } }
        Transform Content { get { var s = ScrollRect; if (s.content == null) s.content = (RectTransform)Viewport.Find("Content"); return s.content; } }
        bool Vertical { get { return !ScrollRect.horizontal; } }
        float Along(Vector2 v) { return Vertical ? v.y : -v.x; } // > 0 toward later items
        // An endless list is a picker wheel: its callers move to value - 2 so that the value sits in the
        // middle of three rows, so the wheel's viewport is three items long, whatever the blank prefab says.
        double ViewLength { get { return mCount < 0 ? 3 * ItemLength : Math.Max(1f, Math.Abs(Along(Viewport.sizeDelta))); } }
        double ItemLength { get { return mTemplate == null ? (mCount < 0 ? 1 : ViewLength) : Math.Max(1f, Math.Abs(Along(mTemplate.sizeDelta))); } }
        int First { get { return (int)Math.Floor(mTop + 1e-6); } }
        int Last { get { return (int)Math.Ceiling(mTop + ViewLength / ItemLength - 1e-6) - 1; } }
        bool InRange(int i) { return mCount < 0 || (i >= 0 && i < mCount); }
        int Clamp(int i) { return mCount < 0 ? i : Math.Max(0, Math.Min(i, mCount - 1)); }

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex,
            LoopListViewInitParam initParam = null, int initItemIndex = 0)
        {
            foreach (var item in mShown) Recycle(item);
            mShown.Clear();
            mCount = itemTotalCount; mOnGetItemByIndex = onGetItemByIndex; mSnapTarget = null;
            mParam = initParam ?? new LoopListViewInitParam();
            MoveTo(initItemIndex);
        }

        /// <summary>Takes a copy of the template child named itemPrefabName (a pooled one if there is one).</summary>
        public LoopListViewItem2 NewListViewItem(string itemPrefabName, string objectName = null)
        {
            if (!mPool.TryGetValue(itemPrefabName, out var pool)) mPool[itemPrefabName] = pool = new Stack<LoopListViewItem2>();
            LoopListViewItem2 item = null;
            while (item == null && pool.Count > 0) item = pool.Pop();
            if (item == null)
            {
                mTemplate = (RectTransform)transform.Find(itemPrefabName);
                mTemplate.gameObject.SetActive(false); // templates stay hidden
                item = Instantiate(mTemplate.gameObject, Content).GetComponent<LoopListViewItem2>();
                item.IsInitHandlerCalled = false;
                item.mPrefabName = itemPrefabName;
            }
            item.name = objectName ?? itemPrefabName;
            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>Puts item itemIndex at the viewport's leading edge, offset further in. The third value,
        /// which one caller passes, changes nothing here. A move asked for by the item callback while the
        /// list is building its items is dropped.</summary>
        public void MovePanelToItemIndex(int itemIndex, float offset = 0f, int option = 0)
        {
            if (mBuilding) return;
            mSnapTarget = null;
            MoveTo(itemIndex - offset / ItemLength);
        }

        /// <summary>The list snaps to this item (its middle to the viewport's middle) on the next frame.</summary>
        public void SetSnapTargetItemIndex(int itemIndex) { mSnapTarget = Clamp(itemIndex); }
        public void ClearSnapData() { mSnapTarget = null; }

        public LoopListViewItem2 GetShownItemByIndex(int index) { return index >= 0 && index < mShown.Count ? mShown[index] : null; }
        public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex) { return mShown.Find(i => i != null && i.mItemIndex == itemIndex); }
        public int GetIndexInShownItemList(LoopListViewItem2 item) { return item == null ? -1 : mShown.IndexOf(item); }

        /// <summary>Where the item's corner is, from the viewport's left-top corner (x right, y up).</summary>
        public Vector3 GetItemCornerPosInViewPort(LoopListViewItem2 item, ItemCornerEnum corner)
        {
            if (item == null) return Vector3.zero;
            float d = (float)((item.mItemIndex - mTop) * ItemLength);
            return Vertical ? new Vector3(0, -d, 0) : new Vector3(d, 0, 0);
        }

        void MoveTo(double top) { mTop = top; Refresh(); mSnapPending = true; }

        /// <summary>Pools the items out of view, then asks the callback for the indices in view that have none.</summary>
        void Refresh()
        {
            Predicate<LoopListViewItem2> hidden = i => i == null || i.mItemIndex < First || i.mItemIndex > Last;
            Action dropHidden = () => { mShown.FindAll(hidden).ForEach(Recycle); mShown.RemoveAll(hidden); };
            dropHidden();
            if (mOnGetItemByIndex == null) return;
            mBuilding = true;
            try
            {
                for (int i = First; i <= Last; i++) // Last grows once the first item tells the item size
                {
                    if (!InRange(i) || GetShownItemByItemIndex(i) != null) continue;
                    var item = mOnGetItemByIndex(this, i);
                    if (item == null) continue;
                    item.mItemIndex = i;
                    mShown.Add(item);
                }
            }
            finally { mBuilding = false; }
            dropHidden();
            mShown.Sort((a, b) => a.mItemIndex.CompareTo(b.mItemIndex));
        }

        void Recycle(LoopListViewItem2 item)
        {
            if (item == null) return;
            item.gameObject.SetActive(false);
            if (item.mPrefabName != null && mPool.TryGetValue(item.mPrefabName, out var pool)) pool.Push(item);
        }

        void Update()
        {
            if (mDragging || mOnGetItemByIndex == null) return;
            if (mSnapTarget.HasValue)
            {
                int target = mSnapTarget.Value;
                mSnapTarget = null;
                ScrollRect.StopMovement();
                MoveTo(target + 0.5 - ViewLength / ItemLength / 2);
            }
            int nearest = CurSnapNearestItemIndex;
            if (!mSnapPending && nearest == mLastNearest) return;
            var shown = GetShownItemByItemIndex(nearest);
            if (shown == null) return; // waits until the nearest item is built
            mSnapPending = false;
            mLastNearest = nearest;
            mOnSnapNearestChanged?.Invoke(this, shown);
            mOnSnapItemFinished?.Invoke(this, shown);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            mDragging = true;
            mSnapTarget = null;
            mDragFrom = CurSnapNearestItemIndex;
        }

        public void OnDrag(PointerEventData eventData)
        {
            ScrollRect.velocity = eventData.delta / Mathf.Max(Time.deltaTime, 1e-3f);
            mTop += Along(eventData.delta) / ItemLength;
            Refresh();
        }

        /// <summary>Snaps to the nearest item; a release faster than mSnapVecThreshold that is still on the item
        /// the drag began on goes one item on. mOnEndDragAction runs after and may choose another target.</summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            mDragging = false;
            int target = CurSnapNearestItemIndex;
            float speed = Along(ScrollRect.velocity);
            if (target == mDragFrom && Mathf.Abs(speed) >= mParam.mSnapVecThreshold) target += speed > 0 ? 1 : -1;
            SetSnapTargetItemIndex(target);
            mOnEndDragAction?.Invoke();
        }
    }
}
