using Xamarin.Forms;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Instructions.Interfaces
{
    /// <summary>
    /// A page that answers one instruction; OnDone fires with the instruction once answered.
    /// </summary>
    public interface IInstructionView
    {
        OnDoneDelegate OnDone { get; set; }

        OnBackDelegate OnBack { get; set; }

        ContentPage Page { get; }
    }
}
