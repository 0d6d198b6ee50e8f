using Shared.Commands;
using Shared.Dashboard;
using Shared.ServiceInterfaces;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Dashboards
{
    /// <summary>
    /// A dashboard tile, shown in the carousel or as a grid button.
    /// </summary>
    public class DashboardViewCellModel
    {
        public DashboardItem Item { get; private set; }

        public TapCommand itemTappedCommand { get; set; }

        public DashboardViewCellModel(DashboardItem item)
        {
            Item = item;
        }

        public string Text => Item.Text;

        /// <summary>
        /// The tile's height; a carousel tile without one is 120 high.
        /// </summary>
        public double Height => Item.Height > 0 ? Item.Height : 120;

        /// <summary>
        /// A "{local}" image is read from the app's files folder, any other from its address.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                if (string.IsNullOrEmpty(Item.Image))
                {
                    return null;
                }
                if (Item.Image.Contains("{local}"))
                {
                    var path = DependencyService.Get<IFileSystem>(DependencyFetchTarget.GlobalInstance).Path;
                    return ImageSource.FromFile(Item.Image.Replace("{local}", path));
                }

                return ImageSource.FromUri(new System.Uri(Item.Image));
            }
        }

        public bool HasImage => !string.IsNullOrEmpty(Item.Image);

        public Color BackColor => toColor(Item.BackColor, Color.Transparent);

        public Color FontColor => toColor(Item.FontColor, Color.Black);

        private static Color toColor(string value, Color fallback)
        {
            if (string.IsNullOrEmpty(value))
            {
                return fallback;
            }

            return (Color)new ColorTypeConverter().ConvertFromInvariantString(value);
        }
    }
}
