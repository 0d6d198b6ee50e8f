/*
 * Copies every asset of the given sets to the device one at a time and raises Progress and Status
 * for a bound view as it goes. Download is the single pass over the sets. CancelCommand only sets
 * a flag that the loop checks before each file, so a file already started still finishes. Cancel
 * can run only when the constructor allowed it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.ServiceInterfaces;
using Shared.WebApi.Offline.Assets;

namespace Shared.ViewModels.Offline
{
    /// <summary>
    /// Downloads each asset of the sets into the files folder under its file name, the progress
    /// following the bytes done; cancel stops before the next file. A file that fails is skipped.
    /// </summary>
    public class OfflineAssetDownloadViewModel : INotifyPropertyChanged
    {
        private List<OfflineAssetSet> sets;
        private bool allowCancel;
        private bool cancelled;
        private double progress;
        private string status = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public double Progress
        {
            get { return progress; }
            set { progress = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress))); }
        }

        public string Status
        {
            get { return status; }
            set { status = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status))); }
        }

        public TapCommand CancelCommand { get; set; }

        public OfflineAssetDownloadViewModel(List<OfflineAssetSet> sets, bool allowCancel)
        {
            this.sets = sets ?? new List<OfflineAssetSet>();
            this.allowCancel = allowCancel;
            CancelCommand = new TapCommand(() => { cancelled = true; Status = "cancelling..."; }, () => this.allowCancel);
        }

        public async Task Download()
        {
            var fileSystem = DependencyService.Get<IFileSystem>();
            var downloader = DependencyService.Get<IDownloader>();

            // Progress is measured against the sets' FileSize totals but advanced by each asset's
            // Size. When that total is zero, it falls back to the share of files done; for
            // example, 3 of 4 files gives 0.75.
            double total = sets.Sum(x => x.FileSize);
            double done = 0;
            int files = sets.Sum(x => x.Assets.Count);
            int count = 0;

            foreach (var set in sets)
            {
                foreach (var asset in set.Assets)
                {
                    // Returning here leaves Status at "cancelling..." and Progress where it was;
                    // "done" is set only after a full pass.
                    if (cancelled)
                    {
                        return;
                    }

                    Status = set.Description + "\n" + asset.FileName;

                    var file = fileSystem.Path + "/" + asset.FileName;
                    // Errors from deleting or downloading are swallowed, and the asset still
                    // counts towards progress, so one bad file doesn't stop the rest.
                    try
                    {
                        if (fileSystem.FileExists(file))
                        {
                            fileSystem.Delete(file);
                        }
                        // Task.Run moves the synchronous download off the calling thread while
                        // this method awaits it.
                        await Task.Run(() => downloader.Download(asset.Url, file));
                    }
                    catch
                    {
                    }

                    done += asset.Size;
                    count++;
                    Progress = total > 0 ? done / total : (double)count / files;
                }
            }

            Status = "done";
        }
    }
}
