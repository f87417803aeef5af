/*
 * Binds a Java annotation whose single element, value(), returns an int, so managed code can read
 * it from annotation objects obtained through JNI. The interface declares value() and inherits
 * annotationType() from IAnnotation. The invoker wraps a Java annotation object, keeps a global
 * reference to its class and resolves each method ID on first use. Java calls to these methods on
 * managed implementations arrive through the static connector and n_ methods.
 */
using System;
using Android.Runtime;


namespace Pub.Zentemex.Easypermissions {

	[global::Android.Runtime.RegisterAttribute ("pub/zentemex/easypermissions/AfterPermissionGranted", "", "Pub.Zentemex.Easypermissions.IAfterPermissionGrantedInvoker")]
	public interface IAfterPermissionGranted : global::Java.Lang.Annotation.IAnnotation, global::Android.Runtime.IJavaObject, IDisposable {

		[Register ("value", "()I", "GetValueHandler:Pub.Zentemex.Easypermissions.IAfterPermissionGrantedInvoker, EasyPermissions.Xamarin.Android")]
		int Value ();
	}

	[global::Android.Runtime.RegisterAttribute ("pub/zentemex/easypermissions/AfterPermissionGranted", DoNotGenerateAcw=true)]
	internal class IAfterPermissionGrantedInvoker : Java.Lang.Object, global::Pub.Zentemex.Easypermissions.IAfterPermissionGranted {
		/// <summary>
		/// Class reference looked up once, when the invoker type is first used.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("pub/zentemex/easypermissions/AfterPermissionGranted", "");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IAfterPermissionGrantedInvoker); }
		}

		IntPtr class_ref;

		/// <summary>
		/// Used by the runtime to wrap a raw Java annotation reference in this invoker.
		/// </summary>
		public static IAfterPermissionGranted? Wrap (IntPtr handle, JniHandleOwnership transfer)
		{
			return new IAfterPermissionGrantedInvoker (handle, transfer);
		}

		/// <summary>
		/// The object's class comes back as a local reference, which is valid only in the current
		/// native frame. It is promoted to a global reference kept for the wrapper's lifetime, and
		/// the local one is freed.
		/// </summary>
		public IAfterPermissionGrantedInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Frees the global class reference and zeroes the field, so a second Dispose does not free
		/// it again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate? cb_value;
#pragma warning disable 0169
		static Delegate GetValueHandler ()
		{
			if (cb_value == null)
				cb_value = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Value);
			return cb_value;
		}

		static int n_Value (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.IAfterPermissionGranted>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Value ();
		}
#pragma warning restore 0169

		static Delegate? cb_annotationType;
#pragma warning disable 0169
		static Delegate GetAnnotationTypeHandler ()
#pragma warning restore 0169
		{
			if (cb_annotationType == null)
				cb_annotationType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_AnnotationType);
			return cb_annotationType;
		}

		static IntPtr n_AnnotationType (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.IAfterPermissionGranted>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AnnotationType ());
		}

		IntPtr id_value;
		/// <summary>
		/// The method ID is resolved against this instance's class on the first call and cached per
		/// instance.
		/// </summary>
		public unsafe int Value ()
		{
			if (id_value == IntPtr.Zero)
				id_value = JNIEnv.GetMethodID (class_ref, "value", "()I");
			return JNIEnv.CallIntMethod (Handle, id_value);
		}

		IntPtr id_annotationType;

		public unsafe global::Java.Lang.Class? AnnotationType ()
		{
			if (id_annotationType == IntPtr.Zero)
				id_annotationType = JNIEnv.GetMethodID (class_ref, "annotationType", "()Ljava/lang/Class;");
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod (Handle, id_annotationType), JniHandleOwnership.TransferLocalRef);
		}
	}
}
