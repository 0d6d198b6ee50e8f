/*
 * Shows an activation page with no navigation bar that asks for one text answer, masks it as a
 * phone number for phone prompts, passes the settings, prompt and navigation to a view model, and
 * focuses the entry soon after appearing.
 */
using System;
using Xamarin.Forms;
using Shared.ViewModels.Activation;
using Shared.Controls.Pages;
using Shared.Behaviors;
using Shared.Legacy.Objects;
using Shared.Setup;
using System.Threading.Tasks;


namespace Shared.Views.Activation
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ActivateTextView : ELRANEXContentPage
    {





        public ActivateTextView(Settings activatingsettings, ActivatePrompt prompt)
        {

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);


            // The type is lower-cased first, so "Phone" or "PHONE" also gets the mask.
            if(prompt.Type.ToLower() == "phone")
            {
                entry.Behaviors.Add(new MaskedBehavior { Mask = "(XXX)XXX-XXXX" });
            }



            
            BindingContext = new ActivationTextViewModel(activatingsettings, prompt, this.Navigation);


 

           
            
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The focus call is queued on the main thread and waits 250 ms, so it runs after
            // OnAppearing has returned.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(250);
                entry.Focus();
            });



           
        }



       




     






    }
}
