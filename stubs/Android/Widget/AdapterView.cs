// Stand-in for Android.Widget's adapters and adapter views (BaseAdapter, ListView, Spinner): rows built by the adapter, item clicks and selection.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;

        // Adapter views read the rows afresh whenever they are shown.
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal abstract IAdapter RawAdapter { get; }

        // The rows as the adapter builds them for the screen.
        public IEnumerable<View> Rows()
        {
            // Each call builds every row anew with a null convertView, so an adapter never gets
            // back a view to reuse, as Android's list recycling would give it.
            for (int i = 0; i < (RawAdapter?.Count ?? 0); i++) yield return RawAdapter.GetView(i, null, this);
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>
        /// Plays no click sound, unlike Android, which plays one before it calls a set listener.
        /// The result, true only when a handler is attached, matches Android.
        /// </summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : this(context, null) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        IListAdapter m_oAdapter;

        // A new adapter lays the list out again, which only the UI thread may do once the list is on the screen.
        public IListAdapter Adapter { get => m_oAdapter; set { if (Device.CheckThread(this)) m_oAdapter = value; } }
        internal override IAdapter RawAdapter => Adapter;
    }

    // A spinner selects its first item once it has an adapter.
    public class Spinner : AdapterView
    {
        ISpinnerAdapter m_oAdapter;

        public Spinner(Context context) : this(context, null) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ISpinnerAdapter Adapter
        {
            get => m_oAdapter;
            set { m_oAdapter = value; SelectedItemPosition = InvalidPosition; SetSelection(0); }
        }
        internal override IAdapter RawAdapter => Adapter;

        public int SelectedItemPosition { get; private set; } = InvalidPosition;
        public long SelectedItemId => SelectedItemPosition == InvalidPosition ? InvalidRowId : m_oAdapter.GetItemId(SelectedItemPosition);

        public void SetSelection(int position)
        {
            if (m_oAdapter == null || position < 0 || position >= m_oAdapter.Count) return;
            SelectedItemPosition = position;
        }
    }
}
