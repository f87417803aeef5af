/*
 * Exposes the Java annotation as a .NET attribute whose integer Value mirrors the annotation's
 * value element.
 */
using Android.Runtime;

namespace Pub.Zentemex.Easypermissions
{
    [global::Android.Runtime.Annotation("pub.zentemex.easypermissions.AfterPermissionGranted")]
    public class AfterPermissionGrantedAttribute : global::System.Attribute
    {
        [global::Android.Runtime.Register("value")]
        public int Value { get; set; }
    }
}
