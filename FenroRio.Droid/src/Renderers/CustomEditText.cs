/*
 * Provides an EditText whose soft-keyboard input connection turns text deletions into key presses,
 * and an Entry renderer that draws or hides a border on its native control. CustomEditText hands
 * the keyboard a CustomInputConnection, which sends Del and ForwardDel key events to the view for
 * each deleted character. The renderer reads the CustomBorderEntry element when it is attached and
 * again when its HasBorder property changes, and rebuilds the control's background drawable each
 * time.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FenroRio.Controls;
using Xamarin.Forms.Platform.Android;
using Keycode = Android.Views.Keycode;

namespace FenroRio.Droid.Renderers
{
    public class CustomEditText : EditText
    {
        public CustomEditText(Context context) : base(context)
        {
        }

        public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public CustomEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected CustomEditText(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Called when a soft keyboard attaches. The connection is not a full editor, and copying
        /// the view's InputType into outAttrs lets the keyboard pick the layout the field asks for.
        /// </summary>
        public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
        {
            IInputConnection connection = new CustomInputConnection(this, false);
            outAttrs.InputType = InputType;
            return connection;
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return base.OnKeyDown(keyCode, e);
        }
    }

    /// <summary>
    /// Keyboard deletions that reach this connection are replayed as key events on the target view,
    /// so key handlers on the view see them.
    /// </summary>
    public class CustomInputConnection : BaseInputConnection
    {
        public CustomInputConnection(View targetView, bool fullEditor) : base(targetView, fullEditor)
        {
        }

        protected CustomInputConnection(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool SendKeyEvent(KeyEvent e)
        {
            return base.SendKeyEvent(e);
        }

        public override bool DeleteSurroundingText(int beforeLength, int afterLength)
        {
            // Each character is sent as a Del (before the cursor) or ForwardDel (after it) key press.
            for (int i = 0; i < beforeLength; i++)
            {
                base.SendKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Del));
                base.SendKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Del));
            }
            for (int i = 0; i < afterLength; i++)
            {
                base.SendKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.ForwardDel));
                base.SendKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.ForwardDel));
            }
            // Returning true reports that the deletion was handled through this call.
            return true;
        }
    }

    public class CustomEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            // Control is the native EditText, and both it and the new element must exist before a
            // background can be set. The cast requires the element to be a CustomBorderEntry and
            // throws InvalidCastException otherwise.
            if (Control != null && e.NewElement != null)
            {
                var element = (CustomBorderEntry)Element;

                ChangeBorder(element);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Every property change casts the sender, so it must be a CustomBorderEntry. Only a
            // HasBorder change rebuilds the background.
            var element = (CustomBorderEntry)sender;
            if (e.PropertyName == "HasBorder")
            {
                ChangeBorder(element);
            }
        }

        private void ChangeBorder(CustomBorderEntry element)
        {
            if (element != null)
            {
                // A fresh rectangle drawable replaces the control's whole background, which also
                // removes the default EditText underline.
                var androidDrawable = new Android.Graphics.Drawables.GradientDrawable();
                androidDrawable.SetShape(Android.Graphics.Drawables.ShapeType.Rectangle);
                // With a border, the fill is the element's BackgroundColor and the stroke is
                // BorderSize pixels wide in BorderColor. Without one, the fill and a 1-pixel
                // stroke are both transparent.
                if (element.HasBorder)
                {
                    androidDrawable.SetColor(element.BackgroundColor.ToAndroid());
                    androidDrawable.SetStroke(element.BorderSize, element.BorderColor.ToAndroid());
                }
                else
                {
                    androidDrawable.SetColor(Xamarin.Forms.Color.Transparent.ToAndroid());
                    androidDrawable.SetStroke(1, Xamarin.Forms.Color.Transparent.ToAndroid());
                }
                Control.SetBackground(androidDrawable);
            }
        }
    }
}
