/*
 * Shows header selection on a page without a navigation bar; every constructor chains to the
 * three-argument one, which binds a SelectViewModel given this page's Navigation, the headers, an
 * optional default header and an optional calling page.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Pages;

using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Sending;

namespace Shared.Views.Sending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectView : Shared.Controls.Pages.ELRANEXContentPage
    {
        /// <summary>
        /// A single header becomes a one-item list and also the default, so SelectView(h) behaves
        /// as SelectView(new List&lt;Header&gt; { h }, h, null).
        /// </summary>
        public SelectView(Header header)
            : this(new List<Header>() { header }, header)
        {
        }
        public SelectView(List<Header> headers, Header defaultHeader = null)
            : this(headers, defaultHeader, null)
        {
        }
        public SelectView(List<Header> headers, Header defaultHeader, Page callingView)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new SelectViewModel(Navigation, headers, defaultHeader, callingView);
        }
    }
}
