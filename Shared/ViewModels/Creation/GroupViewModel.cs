/*
 * Lets the user pick a group at one level of header creation. The choice is stored in the
 * HeaderArchitect that every creation page shares. Then either another GroupSelectView opens for
 * the child groups the server returns, or the group step is marked done and control goes back to
 * HeaderCreator.Next. Because the architect is shared, each tap trims Groups back to this page's
 * level and clears the customer and type choices before moving on.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Shared.Commands;
using Shared.General;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Creators;
using Shared.Ordering.Headers.Architects;
using Shared.ViewModels.Base;
using Shared.WebApi;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Creation
{
    /// <summary>
    /// One level of group choice in header creation. A group with children leads to the next
    /// level; any other completes the group step and creation carries on.
    /// </summary>
    public class GroupViewModel : BaseViewModel
    {
        private HeaderArchitect architect;
        private OnHeaderCreatedDelegate onHeaderCreated;
        private string title;

        /// <summary>
        /// Groups chosen on the levels before this one; coming back here drops later choices.
        /// </summary>
        private int level;

        public override string SecondaryHeaderDisplayString
        {
            get { return string.IsNullOrEmpty(title) ? "GROUPS" : title; }
        }

        public ObservableCollection<Group> Groups { get; set; }

        public TapCommand GroupTappedCommand { get; set; }

        public GroupViewModel(INavigation navigation, HeaderArchitect architect, string title, List<Group> groups, OnHeaderCreatedDelegate onHeaderCreated) : base(navigation)
        {
            this.architect = architect;
            this.title = title;
            this.onHeaderCreated = onHeaderCreated;
            // The number of groups already chosen when the page opens becomes this page's position
            // in the path. The first page, with no groups stored, gets level 0.
            level = architect.Groups.Count;

            Groups = new ObservableCollection<Group>(groups);
            GroupTappedCommand = new TapCommand(groupTappedMethod, 1000);
        }

        private async void groupTappedMethod(object obj)
        {
            var group = obj as Group;
            if (group == null) { return; }

            // Trims the choices made on deeper levels. With level 2 and four groups stored,
            // RemoveRange(2, 2) keeps the first two, and the tapped group then becomes the third.
            architect.Groups.RemoveRange(level, architect.Groups.Count - level);
            architect.Groups.Add(group);

            // A new group invalidates every later choice.
            architect.CustomerPromptCompleted = false;
            architect.Customers.Clear();
            architect.TypePromptCompleted = false;
            architect.Types.Clear();
            architect.ParametersCompleted = false;

            // A group with no children completes the group step at once.
            if (group.HasChildren)
            {
                await LoadingPage.Show("retrieving groups...");
                // The whole path of chosen groups is passed, ending with the group just tapped.
                var response = await new WebApiCustomer(settings).Groups(settings.User, architect.Groups);
                await LoadingPage.Hide();

                // A group flagged as having children whose query returns an empty list also falls
                // through and completes the step, like a leaf.
                if (response.Groups.Count > 0)
                {
                    // A null group set gives a null title, which the GroupViewModel header shows
                    // as GROUPS.
                    var view = new Views.Creation.GroupSelectView(architect, response.GroupSet?.Description, response.Groups, onHeaderCreated);
                    await navigation.PushAsync(view, false);
                    return;
                }
            }

            architect.GroupPromptCompleted = true;
            new HeaderCreator(navigation, settings, architect, onHeaderCreated).Next();
        }
    }
}
