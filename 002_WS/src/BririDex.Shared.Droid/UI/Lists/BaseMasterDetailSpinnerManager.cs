/*
 * Extends the single-spinner manager to a master spinner plus a dependent detail spinner, each
 * with its own backing list. The master side reuses the base class's Data and Spinner. The detail
 * selection goes through the base's generic lookup on DetailData and DetailSpinner.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Android.Widget;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
	public class BaseMasterDetailSpinnerManager<T,U> : BaseSpinnerManager<T>
	{
		#region Protected Properties & Variables
		/// <summary>
		/// These alias the base members, so base methods such as GetSelected act on the master
		/// spinner.
		/// </summary>
		protected List<T> MasterData { get { return this.Data; } set { this.Data = value; } }
		protected Spinner MasterSpinner { get { return this.Spinner; } set { this.Spinner = value; } }
		protected List<U> DetailData { get; set; }
		protected Spinner DetailSpinner { get; set; }
		#endregion
		#region Constructors
		public BaseMasterDetailSpinnerManager(FragmentActivity oActivity, Spinner oMasterSpinner, Spinner oDetailSpinner) :
				base(oActivity, oMasterSpinner)
		{
			this.DetailSpinner = oDetailSpinner;
		}//BaseMasterDetailSpinnerManager
		#endregion
		#region Protected Methods
		public virtual T GetMasterSelected()
		{
			return this.GetSelected();
		}//GetMasterSelected
		public virtual U GetDetailSelected()
		{
			return this.GetSelected<U>(this.DetailData, this.DetailSpinner);
		}//GetDetailSelected
		public override async Task<bool> Populate(T oMatch)
		{
			// The one-argument form always throws, so callers must populate through the
			// two-argument overload.
			throw new NotSupportedException("[BaseMasterDetailSpinnerManager:Populate] Populate(T) not supported.  Use Populate(T,U) instead.");
		}//Populate
		public virtual async Task<bool> Populate(T oMasterMatch, U oDetailMatch)
		{
			bool bSuccess = false;

			return bSuccess;
		}//Populate
		#endregion
	}//BaseMasterDetailSpinnerManager<T,U>
}//BririDex.Shared.Droid.UI.Lists
