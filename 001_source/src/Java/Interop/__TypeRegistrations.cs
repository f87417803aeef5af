/*
 * Registers no Java packages with the type manager, as both arrays are empty; Lookup maps a Java
 * type name to a managed Type, or null when unmapped.
 */
using System;
using Android.Runtime;


namespace Java.Interop {

	class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[] {
					},
					new Converter <string, Type> [] {
					}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var t = TypeManager.LookupTypeMapping (mappings, javaType);
			return t == null ? null : Type.GetType (t);
		}
	}
}
