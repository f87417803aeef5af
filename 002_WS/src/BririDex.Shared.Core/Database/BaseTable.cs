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

        protected U DeserializeField<T, U>(Expression<Func<T, String>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:DeserializeField]");

            // Need to mainpulate the expression, and grab the appropriate property and do a deserialization
            string strSerializedO = (string)(((PropertyInfo)((MemberExpression)((LambdaExpression)oPropertyExpression).Body).Member).GetValue(this, null));

            return this.Deserialize<U>(strSerializedO);
        }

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

        protected void SerializeField<T>(object oObject, Expression<Func<T, String>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:SerializeField]");

            // Need to mainpulate the expression, and grab the appropriate property and do a serialization
            string strSerializedO = this.Serialize(oObject);
            ((PropertyInfo)((MemberExpression)((LambdaExpression)oPropertyExpression).Body).Member).SetValue(this, strSerializedO, null);
        }

        protected string Serialize(object o)
        {
            string strResult = null;

            try
            {
                strResult = JsonConvert.SerializeObject(o);
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseTable:Serialize] EXCEPTION E=" + e);
            }

            return strResult;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    } // BaseTable
}
