/*
 * Extends the Forms web view with two bindable properties, a text address and a PDF flag. Both
 * bind two-way by default. Nothing in this class reads them, so any effect depends on code that
 * consumes the properties.
 */
using System;
using Xamarin.Forms;
namespace talviLor
{
    public class CustomWebView : WebView
    {
        /// <summary>
        /// Defaults to null. The Uri wrapper below only calls GetValue and SetValue, so bindings
        /// and direct assignments share one stored value.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
          propertyName: "Uri",
          returnType: typeof(string),
          declaringType: typeof(CustomWebView),
          defaultValue: default(string),
          defaultBindingMode: BindingMode.TwoWay);
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
        public static readonly BindableProperty IsPdfProperty = BindableProperty.Create(
        propertyName: "IsPdf",
        returnType: typeof(bool),
        declaringType: typeof(CustomWebView),
        defaultValue: default(bool),
        defaultBindingMode: BindingMode.TwoWay);
        public bool IsPdf
        {
            get { return (bool)GetValue(IsPdfProperty); }
            set { SetValue(IsPdfProperty, value); }
        }
    }
}
