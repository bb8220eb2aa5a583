/*
 * Reformats a phone entry as the user types. Each native text change is rebuilt from its digits,
 * held to 12 characters and written back, with the cursor moved by the change in length. The last
 * formatted text is kept so that an over-long edit can be reverted and a backspace onto a dash can
 * be redirected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Text;
using Lanlavik.Droid.Renderers;
using TelneTra.Controls;
using TelneTra.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TextChangedEventArgs = Android.Text.TextChangedEventArgs;

[assembly: ExportRenderer(typeof(LanlavikPhoneEntry), typeof(LanlavikPhoneEntryRenderer))]
namespace Lanlavik.Droid.Renderers
{
    public class LanlavikPhoneEntryRenderer : BaseEntryRenderer
    {
        /// <summary>
        /// Last text this renderer wrote back. New text is compared against it to spot over-long
        /// input and deletions at a dash.
        /// </summary>
        private string oldPhoneNum = string.Empty;

        public LanlavikPhoneEntryRenderer(Context context):base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            Control.TextChanged += TextChangeHandler;
        }

        private void TextChangeHandler(object sender, TextChangedEventArgs e)
        {
            LanlavikPhoneEntry phoneEntry = (LanlavikPhoneEntry) Element;
            // Writing Control.Text below raises TextChanged again, so this flag makes that nested
            // call return instead of reformatting recursively.
            if (phoneEntry.Locked)
            {
                return; // Ignore the change made by this handler itself
            }
            else
            {
                phoneEntry.Locked = true;

                var newPositionAdjustment = 0;
                var selectionIndex = Control.SelectionStart;
                var newPhoneText = Control.Text;
                // Input past 12 characters reverts to the previous text and steps the cursor back
                // one, which undoes the keystroke.
                if (newPhoneText.Length > 12)
                {
                    newPhoneText = oldPhoneNum;
                    newPositionAdjustment = -1;
                }
                else if (string.IsNullOrEmpty(newPhoneText))
                {
                    newPhoneText = "";
                    newPositionAdjustment = 0;
                    oldPhoneNum = "";
                }
                else if (newPhoneText.Length < oldPhoneNum.Length && oldPhoneNum.Length > selectionIndex && oldPhoneNum.Length > 0 && oldPhoneNum[selectionIndex] == '-')
                {
                    // Backspace, so remove the preceding number instead of the dash
                    var removedPhoneText = oldPhoneNum.Remove(selectionIndex - 1, 1);
                    newPhoneText = LanlavikPhoneEntry.formatPhoneNumber(LanlavikPhoneEntry.DigitStringToInt(removedPhoneText));
                    oldPhoneNum = newPhoneText;
                    // The cursor shifts by how much reformatting changed the length, minus one
                    // more for the removed digit.
                    newPositionAdjustment = newPhoneText.Length - (removedPhoneText.Length) - 1;

                }
                else
                {
                    newPhoneText = LanlavikPhoneEntry.formatPhoneNumber(LanlavikPhoneEntry.DigitStringToInt(newPhoneText));
                    oldPhoneNum = newPhoneText;
                    // For example, if typing a digit leaves 8 characters and formatting returns 9,
                    // the cursor moves 1 to the right, past the added character.
                    newPositionAdjustment = newPhoneText.Length - (Control.Text.Length);
                }

                Control.Text = newPhoneText;
                // The cursor is clamped to 0..12, which matches the length cap above.
                Control.SetSelection(Math.Max(Math.Min((selectionIndex + newPositionAdjustment), 12), 0));
                phoneEntry.Locked = false;
            }
        }
    }
}
