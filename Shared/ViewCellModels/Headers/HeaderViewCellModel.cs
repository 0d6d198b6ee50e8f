/*
 * Base cell model for one header row in an order or AR list. Display text comes from the Header;
 * selection and send progress live in fields here. Subclasses supply OrderType and may override
 * ExtraDisplay and AllowSelect. The status bar tests the send fields before the header's own
 * flags.
 */
using System.Linq;
using Shared.Commands;
using Shared.Ordering.Headers.Base;
using Shared.Resources;
using Shared.ViewCellModels.Base;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Headers
{
    /// <summary>
    /// One order or AR in a header list: the tile's lines, its status bar and, where the list
    /// allows it, its selection.
    /// </summary>
    public abstract class HeaderViewCellModel : BaseViewCellModel
    {
        /// <summary>
        /// Selection belongs to the cell model, not the Header, so a new cell model starts
        /// unselected.
        /// </summary>
        private bool selected;
        private string sendStatus;
        private bool sendFailed;

        public Header Header { get; private set; }

        public TapCommand ItemTappedCommand { get; set; }
        public TapCommand SwipeRightCommand { get; set; }
        public TapCommand OptionCommand { get; set; }

        protected HeaderViewCellModel(Header header)
        {
            Header = header;
        }

        public abstract string OrderType { get; }

        /// <summary>
        /// Defaults to "#" plus the header's readable id; the AR cell model shows its payment
        /// instead.
        /// </summary>
        public virtual string ExtraDisplay => "#" + Header.HumanRedableId;

        /// <summary>
        /// Only the first customer is shown; a header with no customers shows blanks.
        /// </summary>
        public string CustomerNumber => Header.Customers.FirstOrDefault()?.Number ?? "";

        public string CustomerName => Header.Customers.FirstOrDefault()?.Name ?? "";

        public string Subheader1 => Header.Created.ToString("MM/dd/yyyy");

        public string Subheader2 => Header.Created.ToString("h:mm tt");

        public bool Incomplete => Header.Incomplete;

        /// <summary>
        /// Selection is off unless a subclass overrides this.
        /// </summary>
        public virtual bool AllowSelect => false;

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    NotifyPropertyChanged(nameof(Selected));
                    NotifyPropertyChanged(nameof(Unselected));
                    // BackgroundColor reads selected, so it must be raised here for the tile to
                    // recolour.
                    NotifyPropertyChanged(nameof(BackgroundColor));
                }
            }
        }

        public bool Unselected => !selected;

        public Color BackgroundColor => selected ? Color.FromHex("#E6F2FF") : Color.White;

        /// <summary>
        /// While sending, what the send reports for this header ("SENDING...", the server's
        /// answer); it takes the place of the header's own status.
        /// </summary>
        public string SendStatus
        {
            get { return sendStatus; }
            set
            {
                sendStatus = value;
                // No property name, so StatusText and both status colours are re-read along with
                // everything else.
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The send failed; the status bar turns red.
        /// </summary>
        public bool SendFailed
        {
            get { return sendFailed; }
            set
            {
                sendFailed = value;
                NotifyPropertyChanged();
            }
        }

        public string StatusText
        {
            get
            {
                // First match wins: send status, then sent, missing requirements, warnings, ready.
                // A header both incomplete and with warnings shows "MISSING REQUIREMENTS".
                if (!string.IsNullOrEmpty(sendStatus))
                {
                    return sendStatus;
                }
                if (Header.Sent)
                {
                    return "SENT";
                }
                if (Header.Incomplete)
                {
                    return "MISSING REQUIREMENTS";
                }
                if (Header.Warnings)
                {
                    return "READY TO SEND - SEE WARNINGS";
                }

                return "READY TO SEND";
            }
        }

        public Color StatusBackgroundColor
        {
            get
            {
                // A failed send is red even for a header already sent; incomplete is red too,
                // warnings yellow, sent green.
                if (sendFailed)
                {
                    return Color.FromHex("#F00000");
                }
                if (Header.Sent)
                {
                    return Color.FromHex("#ADD950");
                }
                if (Header.Incomplete)
                {
                    return Color.FromHex("#F00000");
                }
                if (Header.Warnings)
                {
                    return Color.FromHex("#F2D95C");
                }

                return ResourceContainer.Get<Color>("colorBackgroundDark");
            }
        }

        public Color StatusForegroundColor
        {
            get
            {
                // Dark text on the green and yellow bars, light text on red and the default dark
                // bar; e.g. sent with a failed send gets light text.
                if (!sendFailed && (Header.Sent || Header.Warnings && !Header.Incomplete))
                {
                    return ResourceContainer.Get<Color>("fontDark");
                }

                return ResourceContainer.Get<Color>("fontLight");
            }
        }
    }
}
