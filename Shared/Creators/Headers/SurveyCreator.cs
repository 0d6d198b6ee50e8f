using Xamarin.Forms;
using Shared.Ordering.Containers;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.ViewModels.Creation;
using Shared.Views.Instructions;

namespace Shared.Creators.Headers
{
    /// <summary>
    /// Takes a survey to its screen: the instruction page in its survey form, with Done and Send.
    /// A new survey is saved and listed first.
    /// </summary>
    public class SurveyCreator
    {
        public Delegates.Delegates.OnHeaderCreatedDelegate HeaderCreated;

        private INavigation navigation;
        private Settings settings;
        private Order order;

        public SurveyCreator(INavigation navigation, Settings settings, Order order)
        {
            this.navigation = navigation;
            this.settings = settings;
            this.order = order;
        }

        public async void Next()
        {
            if (!HeaderContainer.All.Contains(order))
            {
                order.Save(true);
                HeaderContainer.Add(order);
                HeaderCreated?.Invoke(order);
            }

            var view = new InstructionView(order);
            view.BindingContext = new SurveyViewModel(view.Navigation, order);

            await navigation.PushAsync(view, false);
        }
    }
}
