/*
 * Guides creating a new header through four steps kept on a shared HeaderArchitect: group,
 * customer, order type, then parameters. Each call to Next runs the first step whose flag is still
 * false. A step either settles itself, sets its flag and calls Next again, or pushes a selection
 * view that is given the architect and OnHeaderCreated. Once the parameters are fetched, a custom
 * creator from App.Customizer, or else an AR, survey or order creator chosen by the header type,
 * takes over and reports the finished header through OnHeaderCreated.
 */
using AirServices.DTO.Responses;
using Shared.Creators.Headers;
using Shared.Delegates;
using Shared.General;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Enums;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Architects;
using Shared.Ordering.Helpers;
using Shared.Setup;
using Shared.Views.Creation;
using Shared.Views.Dashboards;
using Shared.WebApi;
using Shared.WebApi.Objects;
using System.Linq;
using Xamarin.Forms;

namespace Shared.Ordering.Creators
{
    public class HeaderCreator
    {

        /// <summary>
        /// Handed to every selection view and wired into each final creator's HeaderCreated, so
        /// whichever path finishes the header raises this one callback.
        /// </summary>
        public Delegates.Delegates.OnHeaderCreatedDelegate OnHeaderCreated;

        /// <summary>
        /// Optional. When it is null, a failed step shows an alert and pops to the root page
        /// instead. Kept on the architect, so the creators of the later steps have it too.
        /// </summary>
        public Delegates.Delegates.OnHeaderProblemDelegate OnHeaderProblem { get => architect.OnHeaderProblem; set => architect.OnHeaderProblem = value; }

        INavigation navigation;

        Settings settings;

        SettingsReader settingsReader;

        /// <summary>
        /// Holds the progress flags and the selections from all steps; the same instance passes to
        /// the views, so their choices are seen when Next runs again.
        /// </summary>
        HeaderArchitect architect;

        public HeaderCreator(INavigation navigation, Settings settings, HeaderArchitect architect, Delegates.Delegates.OnHeaderCreatedDelegate onHeaderCreated)
        {
            this.OnHeaderCreated = onHeaderCreated;

            this.architect = architect;

            this.navigation = navigation;

            this.settings = settings;

            settingsReader = new SettingsReader(settings);
        }

        /// <summary>
        /// The checks run in a fixed order, so a step runs only after all earlier flags are true.
        /// When all four are true, Next does nothing.
        /// </summary>
        public async void Next()
        {
            if (!architect.GroupPromptCompleted)
            {
                nextGroup(architect);
            }
            else if (!architect.CustomerPromptCompleted)
            {
                nextCustomer(architect);
            }
            else if (!architect.TypePromptCompleted)
            {
                nextType(architect);
            }
            else if (!architect.ParametersCompleted)
            {
                getParams(architect);
            }
        }

        async void nextGroup(HeaderArchitect architect)
        {
            // The group step is skipped outright only when there is no group prompt and the home
            // screen is not "dashboard--"; otherwise groups are fetched, and an empty result also
            // skips it.
            if (!settingsReader.HasGroupPrompt && settingsReader.HomeScreen != "dashboard--")
            {
                architect.GroupPromptCompleted = true;
                Next();
            }
            else
            {
                await LoadingPage.Show("retrieving groups...");
                Shared.WebApi.WebApiCustomer apiCustomer = new WebApiCustomer(settings);
                // Passes a new empty group list as the second argument of the request.
                GroupResponseRev response = await apiCustomer.Groups(settings.User, new System.Collections.Generic.List<Auxiliary.Group>());
                await LoadingPage.Hide();
                if (response.Groups.Count == 0)
                {
                    architect.GroupPromptCompleted = true;
                    Next();
                }
                else
                {
                    GroupSelectView view = new GroupSelectView(architect, response.GroupSet.Description, response.Groups, OnHeaderCreated);
                    await navigation.PushAsync(view, false);
                }
            }
        }

        async void nextCustomer(HeaderArchitect architect)
        {
            await LoadingPage.Show("retrieving customers...");
            WebApiCustomer apiCustomer = new WebApiCustomer(settings);
            // Customers are requested for the groups already chosen on the architect.
            CustomerResponseRev response = await apiCustomer.Customers(settings.User, architect.Groups);
            await LoadingPage.Hide();

            // On the "dashboard" home screen only the first customer is kept and AlwaysShowList is
            // turned off, so a list of 5 becomes 1 (RemoveRange(1, 4)) and is picked automatically
            // below.
            if (settingsReader.HomeScreen == "dashboard")
            {
                if (response.Customers.Count > 0)
                {
                    response.CustomerSet.AlwaysShowList = false;
                    response.Customers.RemoveRange(1, response.Customers.Count - 1);
                }
            }

            // With no customers, OnHeaderProblem takes over when set; otherwise an alert is shown
            // and the stack pops to the root page.
            if (response.Customers.Count == 0)
            {
                if (OnHeaderProblem != null)
                {
                    OnHeaderProblem.Invoke();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("A Problem Has Occurred", "Sorry!  We were unable to retrieve customer information.  Please try again.  If this problem persists, please contact support.", "Okay");
                    await navigation.PopToRootAsync(false);
                }
            }
            else if (response.Customers.Count == 1 && !response.CustomerSet.AlwaysShowList)
            {
                // Picking a customer clears any earlier types and reopens the type step, because
                // types are fetched for the chosen customer.
                architect.Types.Clear();
                architect.TypePromptCompleted = false;
                architect.CustomerPromptCompleted = true;
                architect.Customers.Clear();
                architect.Customers.Add(response.Customers[0]);
                Next();
            }
            else
            {
                CustomerSelectView customerView = new CustomerSelectView(architect, response.Customers, OnHeaderCreated);
                await navigation.PushAsync(customerView, false);
            }
        }

        async void nextType(HeaderArchitect architect)
        {
            // Built from the last chosen customer and type; on the "dashboard" home screen it
            // neither alerts before navigating and is forced to use only one.
            OrderTypeHelper helper = new OrderTypeHelper(architect.Customers.LastOrDefault(), architect.Types.LastOrDefault(), settings);

            if (settingsReader.HomeScreen == "dashboard")
            {
                helper.ShowAlertBeforeNavigating = false;
                helper.ForceUseOnlyOne = true;
            }

            // When the helper finds a header to reuse, it navigates to it and no types are
            // fetched.
            if (helper.UseExisting())
            {
                helper.Navigate(navigation);
            }
            else
            {

                await LoadingPage.Show("retrieving types...");
                WebApiOrder apiOrder = new WebApiOrder(settings);
                OrderTypeResponseRev response = await apiOrder.Types(settings.User, architect.Customers, architect.Types);
                await LoadingPage.Hide();

                // This check is for "dashboard--", not "dashboard": there the prompt is cut to its
                // first item and AlwaysShow is turned off, so that item is picked automatically.
                if (settingsReader.HomeScreen == "dashboard--")
                {
                    if (response.OrderPrompt != null && response.OrderPrompt.Items.Count > 0)
                    {
                        response.OrderPrompt.AlwaysShow = false;
                        response.OrderPrompt.Items.RemoveRange(1, response.OrderPrompt.Items.Count - 1);
                    }
                }

                // No further prompt means type selection is over: it is a problem only when no
                // type was ever chosen.
                if (response.OrderPrompt == null)
                {
                    if (architect.Types.Count == 0)
                    {
                        if (OnHeaderProblem != null)
                        {
                            OnHeaderProblem.Invoke();
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("A Problem Has Occurred", "Sorry!  We were unable to retrieve order information.  Please try again.  If this problem persists, please contact support.", "Okay");
                            await navigation.PopToRootAsync(false);
                        }
                    }
                    else
                    {
                        architect.TypePromptCompleted = true;
                        Next();
                    }
                }
                else if (response.OrderPrompt.Items.Count == 1 && !response.OrderPrompt.AlwaysShow)
                {
                    TypePrompt prompt = response.OrderPrompt;

                    TypePromptItem item = response.OrderPrompt.Items[0];

                    // Any type already held under this prompt's key is replaced, so answering the
                    // same level again does not pile up types.
                    architect.Types.RemoveAll(x => x.Key == prompt.Key);
                    architect.Types.Add(new Type(prompt.Key, item.Abbrev, item.Description, item.AllowOnlyOne));

                    // An item with children leaves the type step open, so the next Next call
                    // fetches the prompt for the next level down.
                    if (!item.HasChildren)
                    {
                        architect.TypePromptCompleted = true;
                    }
                    architect.ParametersCompleted = false;
                    Next();
                }
                else
                {
                    // Several choices, or a prompt that must always show: "dashboard" uses the
                    // dashboard-style view, any other home screen the list view.
                    if (settingsReader.HomeScreen == "dashboard")
                    {
                        TypeDashboardView typeView = new TypeDashboardView(architect, response.OrderPrompt, OnHeaderCreated);
                        await navigation.PushAsync(typeView, false);
                    }
                    else
                    {
                        TypeSelectView typeView = new TypeSelectView(architect, response.OrderPrompt, OnHeaderCreated);
                        await navigation.PushAsync(typeView, false);
                    }
                }
            }
        }

        async void getParams(HeaderArchitect architect)
        {
            await LoadingPage.Show("retrieving types...");
            WebApiOrder apiOrder = new WebApiOrder(settings);
            // Everything the response returns is copied onto the architect before the creators are
            // built, since they read it from the architect.
            OrderParameterResponseRev response = await apiOrder.Parameters(settings.User, architect.Customers, architect.Types);
            architect.Parameters = response.Parameters;
            architect.Totals = response.Totals;
            architect.Startups = response.Startups;
            architect.Shortcuts = response.Shortcuts;
            architect.DashboardItems = response.DashboardItems;
            architect.Instructions = response.Instructions;

            ParameterReader parameterReader = new ParameterReader(architect.Parameters);
            architect.Temporary = parameterReader.IsTemporaryOrder;
            await LoadingPage.Hide();

            // Empty parameters reach OnHeaderProblem only when it is set; with no handler,
            // creation carries on to the creators below.
            if (response.Parameters.Count == 0 && OnHeaderProblem != null)
            {
                OnHeaderProblem.Invoke();
            }
            else
            {
                // A custom creator from App.Customizer takes precedence, and the return keeps the
                // built-in creators from also running.
                if (App.Customizer != null)
                {
                    Customization.ICustomCreator creator = App.Customizer?.GetCreator(navigation, settings, new Order(settings.User, architect));
                    if (creator != null)
                    {
                        creator.HeaderCreated = (obj) =>
                        {
                            OnHeaderCreated?.Invoke(obj);
                        };
                        creator.Next();
                        return;
                    }
                }

                ParameterReader reader = new ParameterReader(architect.Parameters);

                // The header type read from the parameters picks the creator, and each is given
                // HeaderCreated.
                if (reader.TypeOfHeader == TypeOfHeader.AR)
                {
                    new ARCreator(navigation, settings, new AR(settings.User, architect))
                    {
                        HeaderCreated = (obj) =>
                        {
                            OnHeaderCreated?.Invoke(obj);
                        }
                    }.Next();
                }
                else if (reader.TypeOfHeader == TypeOfHeader.Survey)
                {
                    new SurveyCreator(navigation, settings, new Order(settings.User, architect))
                    {
                        HeaderCreated = (obj) =>
                            {
                                OnHeaderCreated?.Invoke(obj);
                            }
                    }.Next();
                }
                else
                {
                    new OrderCreator(navigation, settings, new Order(settings.User, architect))
                    {
                        HeaderCreated = (obj) =>
                        {
                            OnHeaderCreated?.Invoke(obj);
                        }
                    }.Next();
                }
            }
        }
    }
}
