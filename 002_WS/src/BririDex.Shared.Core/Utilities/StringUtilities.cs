using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System;

namespace BririDex.Shared.Core.Utilities
{
	public static class StringUtilities
	{
        // Handles strings...
        // Surprisingly useful for some of these to be static methods
        public static string ForceString(this object oObject)
        {
            return ForceString(oObject, "");
        }

        /// <summary>
        /// Null gives sNullValue; anything else gives its own ToString().
        /// </summary>
        public static string ForceString(this object oObject, string sNullValue)
        {
            return (oObject != null) ? oObject.ToString() : sNullValue;
        }


        // Returns the Properties of the given object as a string - useful for ToString() overrides
        public static string GetProperties(object o)
		{
			return GetPropertiesAsJson(o);
		}

		/// <summary>
		/// Produces indented Json.NET output. A null object gives the marker text "NULL!!" instead
		/// of serialized null.
		/// </summary>
		private static string GetPropertiesAsJson(object o)
		{
			string sJson = null;

			if (o != null)
            {
				// JSON formatting 
				sJson = Newtonsoft.Json.JsonConvert.SerializeObject(o, Newtonsoft.Json.Formatting.Indented);
			}
			else
			{
				sJson = "NULL!!";
			}

			return sJson;
		}

		// Returns the public static fields of the given Type as a string
		public static string GetProperties(Type t)
		{
			StringBuilder oStringBuilder = new StringBuilder();

			if (t != null)
			{
				// Lists only public static fields. Properties and instance members are not
				// included.
				FieldInfo[] oFieldInfos = t.GetFields(BindingFlags.Public | BindingFlags.Static);

				foreach (FieldInfo fi in oFieldInfos)
				{
					object oObject = fi.GetValue(null);

					// GetValue sits outside the try, so only a throwing ToString is caught and
					// reported per field.
					try
					{
						oStringBuilder.AppendLine(fi.Name + ": " + (oObject != null ? oObject.ToString() : "NULL"));
					}
					catch (Exception e)
					{
						oStringBuilder.AppendLine("ERROR PROPERTY: " + fi.Name + "-->" + e.Message);
					}
				}
			}

			return oStringBuilder.ToString();
		}


		// An iterator allowing you to "chunk up" a larger string object for big logging
		public static IEnumerable<string> ChunksUpTo(string sSource, int iMaxChunkSize)
		{
            if ((sSource != null) && (iMaxChunkSize > 0))
            {
                // A string of 1200 characters with a maximum of 500 yields chunks of 500, 500 and
                // 200. A null source or a size of 0 or less yields nothing.
                for (int i = 0; i < sSource.Length; i += iMaxChunkSize)
                {
                    yield return (sSource.Substring(i, Math.Min(iMaxChunkSize, sSource.Length - i)));
                }
            }
		}
	}
}
