/*
 * Fills an Android spinner from a code table, sorted and with an optional preselected entry, and
 * maps selections back to code table elements through the base spinner manager. Populate builds
 * the sorted list once and finds the index of the requested code. Then, on the UI thread, it
 * attaches a CodeTableAdapter and selects that index. The nested adapter inflates either the
 * built-in spinner drop-down row or a caller-supplied layout and shows each element's Display
 * text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Android.Widget;
using BririDex.Shared.Core.CodeTables;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
	public class CodeTableSpinnerManager<T,U> : BaseSpinnerManager<CodeTableElement<T,U>>
	{
		#region Local Constants
		/// <summary>
		/// Zero marks "no custom resource", since Android resource ids are nonzero.
		/// </summary>
		private const int NO_RESOURCE = 0;
		#endregion
		#region Protected Properties & Variables
		protected CodeTable<T,U> m_oCodeTable;
		private int m_iLayoutResourceID;
		private int m_iTextViewResourceID;
		#endregion
		#region Public Constructors
		public CodeTableSpinnerManager(FragmentActivity oActivity, Spinner oSpinner, CodeTable<T, U> oCodeTable) :
				this(oActivity, oSpinner, oCodeTable, NO_RESOURCE, NO_RESOURCE)
		{
		}//CodeTableSpinnerManager
		public CodeTableSpinnerManager(FragmentActivity oActivity, Spinner oSpinner, CodeTable<T, U> oCodeTable, int iLayoutResourceID, int iTextViewResourceID) :
				base(oActivity, oSpinner)
		{
			Logger.Trace("[CodeTableSpinnerManager:CodeTableSpinnerManager]");
			//Our custom Member Variables
			this.m_oCodeTable = oCodeTable;
			this.m_iLayoutResourceID = iLayoutResourceID;
			this.m_iTextViewResourceID = iTextViewResourceID;
		}//CodeTableSpinnerManager
		#endregion
		#region BaseSpinnerManager<T> Overrides
		#region Populate
		public override async Task<bool> Populate(CodeTableElement<T,U> oMatch)
		{
			bool bSuccess = false;
			Logger.Trace("[CodeTableSpinnerManager:Populate]");
			// Runs only while Data is null, so a second call leaves the spinner untouched and
			// returns false.
			if (this.Data == null)
			{
				//Sort
				this.Data = this.m_oCodeTable.OrderBy(oCTE => oCTE.SortOrder).ThenBy(oCTE => oCTE.Display.ToString()).ToList();
				Logger.Trace("[CodeTableSpinnerManager:Populate] this.Data.Count=" + this.Data.Count);

				//Populate
				int iSelected = 0;	//0 based!
				// Entries match on Code alone; a null or unmatched oMatch leaves the first sorted
				// entry selected.
				if (oMatch != null)
				{
					int iMatch = this.Data.FindIndex(oCTE => oCTE.Code.Equals(oMatch.Code));
					Logger.Trace("[CodeTableSpinnerManager:Populate] iMatch=" + iMatch);
					if (iMatch >= 0)
					{
						iSelected = iMatch;
					}
				}

				Logger.Trace("[CodeTableSpinnerManager:Populate] Upadate the UI");
				// The adapter is set before SetSelection so the index refers to existing rows; off
				// the UI thread this work is queued, so true can be returned before the spinner
				// updates.
				Activity.RunOnUiThread(()=>
					{
						//Data
						CodeTableAdapter<T,U> oCodeAdapter = new CodeTableAdapter<T,U>(this.m_iLayoutResourceID, this.m_iTextViewResourceID)
								{AdapterData=this.Data, AdapterContext=this.Activity};
									
						this.Spinner.Adapter = oCodeAdapter;

						//THEN, set the current item!
						this.Spinner.SetSelection(iSelected);
					});	
	
				bSuccess = true;
			}
			Logger.Trace("[CodeTableSpinnerManager:Populate] Done");
			return bSuccess;
		}//Populate
		#endregion
		#endregion
		protected class CodeTableAdapter<V,W> : BaseListCollectionAdapter<CodeTableElement<V,W>>
		{
			#region CodeTableAdapter() Constructor
			public CodeTableAdapter() : this(NO_RESOURCE, NO_RESOURCE)
			{
			}
			#endregion
			#region Private Members
			int m_iLayoutResourceID = global::Android.Resource.Layout.SimpleSpinnerDropDownItem;
			int m_iTextViewResourceID = global::Android.Resource.Id.Text1;
			#endregion
			#region CodeTableAdapter(int,int) Constructor
			public CodeTableAdapter(int iLayoutResourceID, int iTextViewResourceID)
			{
				Logger.Trace("[CodeTableSpinnerManager:CodeTableAdapter:CodeTableAdapter]");
				//Over-riding?
				if (iLayoutResourceID > NO_RESOURCE && iTextViewResourceID > NO_RESOURCE)
				{
					Logger.Trace("[CodeTableSpinnerManager:CodeTableAdapter:CodeTableAdapter] Custom Resources");
					//Some Redundancy (2012.09.26: Was not calling the constructor to set the following values.
					this.m_iLayoutResourceID = iLayoutResourceID;
					this.m_iTextViewResourceID = iTextViewResourceID;
				}
			}//CodeTableAdapter
			#endregion
			#region IPopulateAdapter Members
			public override int GetItemViewType(int iPosition)
			{
				// Returned as the layout resource that the base GetView inflates.
				return this.m_iLayoutResourceID;
			}//GetItemViewType
			public override View PopulateView(int iPosition, View oView, ViewGroup oParent)
			{
				TextView oItemText = oView.FindViewById<TextView>(this.m_iTextViewResourceID);
				if (oItemText != null)
				{
					oItemText.Text = StringUtilities.ForceString(this[iPosition].Display.ToString());
				}
				return oView;
			}//PopulateView
			#endregion
		}//CodeTableAdapter
	}//CodeTableSpinnerManager
}//BririDex.Shared.Droid.UI.Lists
