/*
 * A view that keeps the width it is given and sets its height from the aspect ratio of its
 * background drawable. With no background, it falls back to normal measuring. The three
 * constructors are the standard Android ones for creation from code and from XML layouts.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Graphics;

namespace VALVALIX.Shared.Droid.UI
{
    public class ResizingImageView : View
    {
        public ResizingImageView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public ResizingImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ResizingImageView(Context context)
            : base(context)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            Android.Graphics.Drawables.Drawable drawable = this.Background;

            if (drawable != null)
            {
                // Keep the width and base the height on the existing drawable ratio
                int width = Android.Views.View.MeasureSpec.GetSize (widthMeasureSpec);
                // Integer arithmetic, multiplying before dividing: width 600 with a 400 by 200
                // drawable gives 600 * 200 / 400 = 300. Only the size of the width spec is used;
                // its mode is ignored.
                int height = width * drawable.IntrinsicHeight / drawable.IntrinsicWidth;
                SetMeasuredDimension (width, height);
            }
            else
            {
                base.OnMeasure (widthMeasureSpec, heightMeasureSpec);
            }
        }
    }
}
