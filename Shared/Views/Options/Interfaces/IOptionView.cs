using Xamarin.Forms;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Options.Interfaces
{
    /// <summary>
    /// A page that answers one option of an item; OnDone gets the option once it is answered.
    /// </summary>
    public interface IOptionView
    {
        OnDoneDelegate OnDone { get; set; }

        OnBackDelegate OnBack { get; set; }

        ContentPage Page { get; }
    }
}
