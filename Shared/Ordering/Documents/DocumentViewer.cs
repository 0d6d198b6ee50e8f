/*
 * Shows a document from a path or URL: a URL ending in ".pdf" is copied or downloaded to a local
 * file and opened as a stream, and any other non-empty URL becomes an image source. PDF loading
 * runs in the background after the constructor returns and raises OnLoadComplete when done,
 * whether or not it succeeded.
 */
using Shared.ServiceInterfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Shared.Ordering.Documents
{
    public class DocumentViewer : INotifyPropertyChanged
    {
        string url;
        Stream stream;
        ImageSource source;

        public event EventHandler OnLoadComplete;


        /// <summary>
        /// A null or empty URL is neither PDF nor image, so nothing is loaded and OnLoadComplete is
        /// never raised.
        /// </summary>
        public DocumentViewer(string url)
        {
            this.url = url;

            if (IsPDF)
            {
                loadPDF();
            }
            else if (IsImage)
            {
                loadImage();
            }
        }

        public bool IsVisible
        {
            get
            {
                if (string.IsNullOrEmpty(url))
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsPDF
        {
            get
            {
                if (!IsVisible)
                {
                    return false;
                }
                else if (url.ToLower().EndsWith(".pdf"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Any non-empty URL that does not end in ".pdf" counts as an image, whatever its
        /// extension.
        /// </summary>
        public bool IsImage
        {
            get
            {
                if (!IsVisible)
                {
                    return false;
                }
                return !IsPDF;
            }
        }

        public Stream Stream
        {
            get { return stream; }
        }

        public ImageSource Source
        {
            get { return source; }
        }

        IFileSystem FileSystem
        {
            get { return DependencyService.Get<IFileSystem>(); }
        }

        IDownloader Downloader
        {
            get
            {
                return DependencyService.Get<IDownloader>();
            }
        }

        void loadImage()
        {
            // Any URL containing "http" anywhere is loaded as a URI; everything else is treated as
            // a file path.
            if (url.Contains("http"))
            {
                source = ImageSource.FromUri(new Uri(url));
            }
            else
            {
                source = ImageSource.FromFile(url);
            }
        }

        /// <summary>
        /// The first await yields before any work, so the constructor returns first and a caller
        /// can subscribe to OnLoadComplete before it fires.
        /// </summary>
        async void loadPDF()
        {
            await Task.Delay(100);

            var pdfUrl = url;
            var file = "";

            if (!pdfUrl.Contains("http"))
            {
                // Both branches write to the same "local.pdf" and delete the earlier copy first,
                // so each PDF viewer replaces the file of the one before.
                file = FileSystem.Path + "/local.pdf";

                if (FileSystem.FileExists(file))
                {
                    FileSystem.Delete(file);
                }
                try
                {
                    // A "{local}" marker in the path is swapped for the file system path, so
                    // "{local}/docs/a.pdf" becomes that path plus "/docs/a.pdf".
                    FileSystem.Copy(pdfUrl.Replace("{local}", FileSystem.Path), file);
                }
                catch
                {
                    //file didnt copy
                }
            }
            else
            {
                await Task.Delay(100);

                file = FileSystem.Path + "/local.pdf";

                if (FileSystem.FileExists(file))
                {
                    FileSystem.Delete(file);
                }

                try
                {
                    Downloader.Download(pdfUrl, file);
                }
                catch (Exception)
                {
                    //file didnt download
                }

                await Task.Delay(100);
            }

            // After a failed copy or download no file exists, Stream stays null, and
            // OnLoadComplete is still raised, so handlers must check Stream.
            if (FileSystem.FileExists(file))
            {
                stream = FileSystem.GetStream(file);
            }

            OnLoadComplete?.Invoke(this, null);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
