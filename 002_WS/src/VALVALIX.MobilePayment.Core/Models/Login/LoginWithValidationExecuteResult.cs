/*
 * Login outcome that also records which flow comes next, Normal or Validation.
 */
using BririDex.Shared.Core.Models;

namespace VALVALIX.MobilePayment.Core.Models.Login
{
	public class LoginWithValidationExecuteResult : BaseExecuteResult
	{
		public LoginWithValidationExecuteResult.NavigationType Navigation {get; set;}

		public enum NavigationType
		{
			Normal, 
			Validation
		}

		public LoginWithValidationExecuteResult () : base ()
		{
			// Normal stays unless a card validation state asks for Validation, so failed logins
			// also report Normal.
			Navigation = NavigationType.Normal;
		}
	}
}
