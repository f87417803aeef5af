/*
 * Binds java.lang.annotation.Annotation, the base interface of Java annotations, and exposes
 * annotationType() to managed code. IAnnotationInvoker wraps any Java annotation object. Its
 * constructor keeps a global reference to the object's class, AnnotationType resolves and caches
 * the method ID on the first call, and Dispose releases the class reference. The connector pair
 * lets Java reach AnnotationType on managed implementations.
 */
using System;
using Android.Runtime;


namespace Java.Lang.Annotation {
	[global::Android.Runtime.RegisterAttribute ("java/lang/annotation/Annotation", DoNotGenerateAcw=true)]
	public partial interface IAnnotation : global::Android.Runtime.IJavaObject, IDisposable {

		/// <summary>
		/// ApiSince = 1 marks the method as present from the first Android API level.
		/// </summary>
		[Register ("annotationType", "()Ljava/lang/Class;", "GetAnnotationTypeHandler:Java.Lang.Annotation.IAnnotationInvoker, EasyPermissions.Xamarin.Android", ApiSince = 1)]
		global::Java.Lang.Class? AnnotationType ();

	}

	[global::Android.Runtime.RegisterAttribute ("java/lang/annotation/Annotation", DoNotGenerateAcw=true)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Naming", "CA1711", Justification = "'Invoker' is preferred in .NET bindings.")]
	internal class IAnnotationInvoker : global::Java.Lang.Object, IAnnotation {
		static readonly IntPtr java_class_ref = JNIEnv.FindClass ("java/lang/annotation/Annotation", "");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IAnnotationInvoker); }
		}

		IntPtr class_ref;

		public static IAnnotation? Wrap (IntPtr handle, JniHandleOwnership transfer)
		{
			return new IAnnotationInvoker (handle, transfer);
		}

		/// <summary>
		/// Promotes the object's class to a global reference so it outlives the current native
		/// frame, then frees the local one.
		/// </summary>
		public IAnnotationInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Releases the class reference and zeroes the field, so a repeated Dispose skips the
		/// delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate? cb_annotationType;
#pragma warning disable 0169
		static Delegate GetAnnotationTypeHandler ()
		{
			if (cb_annotationType == null)
				cb_annotationType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_AnnotationType);
			return cb_annotationType;
		}

		/// <summary>
		/// Java callback that returns the managed result as a new local reference; null becomes a
		/// zero handle.
		/// </summary>
		static IntPtr n_AnnotationType (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Java.Lang.Annotation.IAnnotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AnnotationType ());
		}
#pragma warning restore 0169

		IntPtr id_annotationType;
		/// <summary>
		/// The method ID is looked up on the first call; the returned local reference is handed to
		/// the wrapper.
		/// </summary>
		public unsafe global::Java.Lang.Class? AnnotationType ()
		{
			if (id_annotationType == IntPtr.Zero)
				id_annotationType = JNIEnv.GetMethodID (class_ref, "annotationType", "()Ljava/lang/Class;");
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod (Handle, id_annotationType), JniHandleOwnership.TransferLocalRef);
		}
	}
}
