/*
 * Feeds items from an in-memory List<T> to an Android list view, showing each item as the text of
 * a row. Count and the indexer tolerate a null AdapterData. GetView reuses a recycled row or
 * inflates the resource that GetItemViewType returns, then hands the row to PopulateView, which
 * subclasses override to fill it.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
	public class BaseListCollectionAdapter<T> : BaseAdapter<T>
	{
		#region Public Properties
		public List<T> AdapterData { get; set; }
		/// <summary>
		/// New rows are built with this activity's layout inflater, so it must be set before the
		/// first GetView.
		/// </summary>
		public FragmentActivity AdapterContext { get; set; }
		#endregion
		#region Public Constructors
		public BaseListCollectionAdapter()
		{
			Logger.Trace("[BaseListCollectionAdapter:BaseListCollectionAdapter]");
		}//BaseListCollectionAdapter
		#endregion
		#region Public BaseAdapter Methods
		/// <summary>
		/// The row position serves as the item id.
		/// </summary>
		public override long GetItemId(int iPosition)
		{
			return iPosition;
		}//GetItemId
		#region Item Overrides
		public override int ViewTypeCount
		{
			//This should really be one: http://www.ezzylearning.com/tutorial/improving-performance-of-android-listview
			get
			{
				return 1;
			}
		}
		public override int GetItemViewType(int position)
		{
			//Use a built-in layout
			return global::Android.Resource.Layout.SimpleListItem1;
		}
		#endregion
		#endregion
		#region Public Methods
		public override T this[int iPosition]
		{
			get
			{
				T oItem;
				// Positions at or past Count give default(T) instead of throwing; for a three-item
				// list, position 3 gives default(T).
				if (this.AdapterData != null && this.AdapterData.Count > iPosition)
				{
					oItem = this.AdapterData[iPosition];
				}
				else
				{
					oItem = default(T);
				}
				return oItem;
			}//get
		}//Indexer
		public override int Count
		{
			get
			{
				int iCount;
				if (AdapterData == null)
				{
					iCount = 0;
				}
				else
				{
					iCount = AdapterData.Count;
				}
				return iCount;
			}
		}//Count
		#endregion
		#region GetView Method
		public override View GetView(int iPosition, View convertView, ViewGroup parent)
		{
			Logger.Trace("[BaseListCollectionAdapter:GetView]");
			View oView = convertView;

			if (oView == null)
			{
				// GetItemViewType's value is used as the layout resource to inflate; with a null
				// root, no parent layout parameters are applied to the new row.
				oView = AdapterContext.LayoutInflater.Inflate(this.GetItemViewType(iPosition), null);
			}

			//Now populate it 
			return this.PopulateView(iPosition, oView, parent);
		}//GetView
		#region populate method
		public virtual View PopulateView(int iPosition, View oView, ViewGroup parent)
		{
			// ForceString turns the item into text for both the trace and the Text1 view; a row
			// without a Text1 view is returned unchanged.
			Logger.Trace("[BaseListCollectionAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));
			TextView t = oView.FindViewById<TextView>(Android.Resource.Id.Text1);
			if (t != null)
				t.Text = StringUtilities.ForceString(this[iPosition]);
			Logger.Trace("[BaseListCollectionAdapter:PopulateView] Done");
			return oView;
		}//PopulateView
		#endregion
		#endregion
	}//BaseListCollectionAdapter<T>
}//BririDex.Shared.Droid.UI.Lists
