/*
 * Satisfies IPatchService without any network work. Listing bundles reports the patch model as
 * already up to date, downloading throws NotSupportedException, and Complete and Retry do nothing.
 */
using AssetBundles;

namespace AssetBundles
{
    public class DummyPatchService : IPatchService
    {
        private readonly Model.Patch _patchModel;
        
        public DummyPatchService(Model.Patch patchModel)
        {
            _patchModel = patchModel;
        }

        public ulong TotalPatchSize { get; private set; }
        public int TotalPatchFileCount { get; private set; }
        public int NowPatchedCount { get; private set; }

        public void StreamBundles()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Sets UPDATE_LIST and then UPTODATE_VERSION in one call, so any observer of State sees
        /// both steps back to back.
        /// </summary>
        public void StreamBundleList()
        {
            _patchModel.State = Model.Patch.PatchState.UPDATE_LIST;
            
            _patchModel.State = Model.Patch.PatchState.UPTODATE_VERSION;
        }

        public void Complete()
        {
            // 여기서는 할게 없는 듯?
        }

        public void Retry(Model.Patch.PatchState prefState)
        {
            // 여기서는 할게 없는 듯?
        }
    }    
}
