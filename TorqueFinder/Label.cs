/*
 * Label with a custom iOS font whose RefreshFontFamily raises OnRefreshFontFamily to any
 * subscribers; with no subscribers the call does nothing.
 */
using System;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class Label : Xamarin.Forms.Label
    {
        public event EventHandler OnRefreshFontFamily;

        public Label()
        {
            FontFamily = Device.OnPlatform<string>("SourceSansPro-Semibold", null, null);
        }

        public void RefreshFontFamily()
        {
            if (OnRefreshFontFamily != null)
                OnRefreshFontFamily(this, EventArgs.Empty);
        }
    }
}
