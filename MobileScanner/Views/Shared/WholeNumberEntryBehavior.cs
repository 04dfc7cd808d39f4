using System;

using Xamarin.Forms;

namespace MobileScanner.Views.Shared
{
    public class WholeNumberEntryBehavior : Behavior<Entry>
    {
        // make these configurable, for now give them some default values
        public int MaxSize { get; set; } = int.MaxValue;
        public int MinSize { get; set; } = int.MinValue;

        protected override void OnAttachedTo(Entry bindable)
        {
            // attach the event handler
            base.OnAttachedTo(bindable);
            bindable.TextChanged += TextChanged_Handler;
        }

        // extra logic in here to always show an integer value,
        // set this to zero if the value is empty
        protected virtual void TextChanged_Handler(object sender, TextChangedEventArgs e)
        {
            // Empty input becomes "0", which raises TextChanged again and then passes as valid.
            if (String.IsNullOrWhiteSpace(e.NewTextValue))
            {
                ((Entry)sender).Text = 0.ToString();
                return;
            }

            int val;
            bool isValid = int.TryParse(e.NewTextValue, out val) &&
                val >= MinSize && val <= MaxSize;

            if (isValid)
            {
                ((Entry)sender).Text = val.ToString();
                ((Entry)sender).TextColor = Xamarin.Forms.Color.Black;
            }
            else
            {
                ((Entry)sender).Text = e.OldTextValue;
                ((Entry)sender).TextColor = Xamarin.Forms.Color.Red;
            }
        }
    }
}
