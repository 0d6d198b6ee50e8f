using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Creators;
using Shared.Ordering.Headers.Architects;
using Shared.ViewModels.Base;
using Shared.WebApi.Objects;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Creation
{
    /// <summary>
    /// One level of order type choice in header creation, with a search over the types' names. A
    /// type with children leads to the next level.
    /// </summary>
    public class TypeViewModel : BaseViewModel
    {
        private HeaderArchitect architect;
        private TypePrompt prompt;
        private OnHeaderCreatedDelegate onHeaderCreated;
        private int level;

        public override string SecondaryHeaderDisplayString
        {
            get { return string.IsNullOrEmpty(prompt.Description) ? "ORDER TYPE" : prompt.Description; }
        }

        public ObservableCollection<TypePromptItem> Items { get; set; }

        public TapCommand SearchTextChangedCommand { get; set; }
        public TapCommand TypeTappedCommand { get; set; }

        public TypeViewModel(INavigation navigation, HeaderArchitect architect, TypePrompt prompt, OnHeaderCreatedDelegate onHeaderCreated) : base(navigation)
        {
            this.architect = architect;
            this.prompt = prompt;
            this.onHeaderCreated = onHeaderCreated;
            level = architect.Types.Count;

            Items = new ObservableCollection<TypePromptItem>(prompt.Items);
            SearchTextChangedCommand = new TapCommand(searchTextChangedMethod);
            TypeTappedCommand = new TapCommand(typeTappedMethod, 1000);
        }

        private void searchTextChangedMethod(object obj)
        {
            var search = (obj?.ToString() ?? "").ToLower();

            Items.Clear();
            foreach (var item in prompt.Items.Where(x => (x.Description ?? "").ToLower().Contains(search) || (x.Abbrev ?? "").ToLower().Contains(search)))
            {
                Items.Add(item);
            }
        }

        private void typeTappedMethod(object obj)
        {
            var item = obj as TypePromptItem;
            if (item == null) { return; }

            TypeSelection.Choose(architect, level, prompt, item);

            new HeaderCreator(navigation, settings, architect, onHeaderCreated).Next();
        }
    }

    /// <summary>
    /// Records a chosen type the way HeaderCreator does for a type taken by itself.
    /// </summary>
    public static class TypeSelection
    {
        /// <summary>
        /// level is the number of types chosen before the prompt's page opened; coming back to a
        /// page drops the types chosen after it.
        /// </summary>
        public static void Choose(HeaderArchitect architect, int level, TypePrompt prompt, TypePromptItem item)
        {
            // The step stays open: HeaderCreator first looks for an open order of the chosen type,
            // then the server's next level (none below a type without children) closes it. The
            // parameters follow the types.
            architect.Types.RemoveRange(level, architect.Types.Count - level);
            architect.Types.RemoveAll(x => x.Key == prompt.Key);
            architect.Types.Add(new Shared.Ordering.Auxiliary.Type(prompt.Key, item.Abbrev, item.Description, item.AllowOnlyOne));
            architect.TypePromptCompleted = false;
            architect.ParametersCompleted = false;
        }
    }
}
