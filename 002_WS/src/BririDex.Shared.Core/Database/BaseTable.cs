/*
 * Gives table rows JSON helpers, built on Newtonsoft.Json, that store an object in a string
 * property and read it back.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;


using Newtonsoft.Json;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database
{
    public class BaseTable
    {
        public BaseTable() { }

        /// <summary>
        /// The lambda body must be a direct property access such as x =&gt; x.Field, or the casts
        /// throw InvalidCastException. The property is read from this instance, so this must be a T
        /// or derive from it.
        /// </summary>
        protected U DeserializeField<T, U>(Expression<Func<T, String>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:DeserializeField]");

            // Need to mainpulate the expression, and grab the appropriate property and do a deserialization
            string sSerialized = (string)(((PropertyInfo)((MemberExpression)oPropertyExpression.Body).Member).GetValue(this, null));

            return this.Deserialize<U>(sSerialized);
        }

        /// <summary>
        /// Returns default(T) when deserialization throws, so bad JSON reads as null or zero
        /// instead of failing.
        /// </summary>
        protected T Deserialize<T>(string s)
        {
            T oResult = default(T);

            try
            {
                oResult = JsonConvert.DeserializeObject<T>(s);
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseTable:Deserialize] EXCEPTION E=" + e);
            }
            
            return oResult;
        }

        /// <summary>
        /// Writes oObject's JSON into the string property named by the lambda, which must be a
        /// direct property access with a setter.
        /// </summary>
        protected void SerializeField<T>(object oObject, Expression<Func<T, String>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:SerializeField]");

            // Need to mainpulate the expression, and grab the appropriate property and do a serialization
            string sSerialized = this.Serialize(oObject);
            ((PropertyInfo)((MemberExpression)oPropertyExpression.Body).Member).SetValue(this, sSerialized, null);
        }

        /// <summary>
        /// Returns null when serialization throws, so SerializeField then stores null in the
        /// property.
        /// </summary>
        protected string Serialize(object o)
        {
            string sResult = null;

            try
            {
                sResult = JsonConvert.SerializeObject(o);
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseTable:Serialize] EXCEPTION E=" + e);
            }

            return sResult;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    } // BaseTable
}
