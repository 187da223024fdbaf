// The host's part, as a phone's platform head does it: starts the platform, loads the app and
// prints the page shown.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Stand;

Forms.Init();
var app = new talviLor.App();
Forms.LoadApplication(app);
Page shown = Forms.ShownPage(app);
Console.WriteLine("shown: " + shown.GetType().Name);
foreach (Element element in shown.Descendants())
{
    if (element is Label label && !string.IsNullOrEmpty(label.Text))
    {
        Console.WriteLine("  " + label.Text);
    }
    if (element is Button button)
    {
        Console.WriteLine("  [" + button.Text + "]");
    }
}
