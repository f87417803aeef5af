using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Android.Widget;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using Android.Database;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
	/// <summary>
	/// Pairs a Spinner with a list whose index is the spinner position.
	/// </summary>
	public class BaseSpinnerManager<T>
	{
		#region "Constants"
		#endregion

		#region "Protected Properties & Variables"
		protected FragmentActivity Activity { get; private set; }
		protected List<T> Data { get; set; }
		protected Spinner Spinner { get; set; }
		#endregion

		#region "Public Methods"
		public BaseSpinnerManager(FragmentActivity oActivity, Spinner oSpinner)
		{
			this.Activity = oActivity;
			this.Spinner = oSpinner;
		}//Constructor
		public virtual T GetSelected()
		{
			return this.GetSelected<T>(this.Data, this.Spinner);
		}//GetSelected
		/// <summary>
		/// SelectedItemId is used as a list index, so it only works with adapters whose item id is
		/// the position. A negative id or one past the end returns default(V).
		/// </summary>
		protected virtual V GetSelected<V>(List<V> oList, Spinner oSpinner)
		{
			V oItemSelected = default(V);
			long lSelected = oSpinner.SelectedItemId;
			Logger.Trace("[BaseSpinnerManager:GetSelected] lSelected=" + lSelected);
			if (oList != null && lSelected >= 0 && oList.Count > lSelected)
			{
				oItemSelected = oList[(int)lSelected];
			}
			Logger.Trace("[BaseSpinnerManager:GetSelected] oResult=" + StringUtilities.ForceString(oItemSelected));
			return oItemSelected;
		}//GetSelected
		public virtual bool SetSelected(T oMatch)
		{
			bool bSuccess = false;
			//Check for a match
			int iMatchIndex = this.FindMatch(oMatch);
			//Our ICodeList has 10 rows.  Our spinner has 12 ROWS - because it has a blank at 0 and at 11.  With the code count 10, the spinner count is 12
			//However - keep in mind that the spinner indexes by 0-11 - just like a list.
			Logger.Trace("[BaseSpinnerManager:SetSelected] iMatchIndex=" + iMatchIndex);
			// No match leaves the spinner's selection untouched and returns false.
			if (iMatchIndex >= 0)
			{
				this.Spinner.SetSelection(iMatchIndex);
				bSuccess = true;
			}
			Logger.Trace("[BaseSpinnerManager:SetSelected] bSuccess=" + bSuccess);
			return bSuccess;
		}//SetSelected
		/// <summary>
		/// The base never matches. Subclasses map an item to its spinner position.
		/// </summary>
		protected virtual int FindMatch(T oMatch)
		{
			return -1;	//FAIL
		}//FindMatch
		/// <summary>
		/// The base loads nothing and reports success.
		/// </summary>
		public virtual async Task<bool> Populate(T oMatch = default(T))
		{
			bool bSuccess = true;
			return bSuccess;
		}
		#endregion
	}//BaseSpinnerManager<T>
}//BririDex.Shared.Droid.UI.Lists
