/*
 * Holds the state and progress of an asset bundle patch: an observable state, the current file's
 * name and sizes, and the totals for the whole run.
 */
using UniRx;

namespace AssetBundles.Model
{
    public class Patch
    {
        // Declaration order matters: HttpPatchService treats every state from DOWNLOAD on as a started download.
        public enum PatchState { NONE, UPDATE_LIST, UPTODATE_VERSION, NOT_ENOUGH_SPACE, WAIT_USER, DOWNLOAD, COMPLETE, ERROR, ABORTED, CONNECTION_TIMEOUT, TIMEOUT }

        /// <summary>
        /// Starts at NONE, and setting State to its current value raises no new notification.
        /// </summary>
        readonly ReactiveProperty<PatchState> _state = new ReactiveProperty<PatchState>(PatchState.NONE);

        public IReadOnlyReactiveProperty<PatchState> StateProperty => _state;
        public PatchState State { get => _state.Value; set => _state.Value = value; }
        public string FileName { get; private set; }
        public ulong FileSize { get; private set; }
        public ulong DownloadedSize { get; set; }
        public ulong TotalSize { get; set; }
        public int TotalFileCount { get; set; }
        public int NowDownloadedCount { get; set; }
        public string VersionString { get; set; }

        /// <summary>
        /// Starts a new file: its size and name, with nothing downloaded yet.
        /// </summary>
        public void Init(long size, string name)
        {
            FileSize = (ulong) size;
            FileName = name;
            DownloadedSize = 0;
        }

        /// <summary>
        /// Resets the per-file values and the totals, but leaves State and VersionString as they
        /// are.
        /// </summary>
        public void Clear()
        {
            Init(0, null);
            TotalSize = 0;
            TotalFileCount = 0;
            NowDownloadedCount = 0;
        }
    }
}
