/*
 * Checks a remote bundle list against local files and downloads the bundles that differ, reporting
 * every step through the State of the shared patch model. StreamBundleList fetches a JSON list;
 * its callback compares the build timestamp with the one stored in PlayerPrefs and, when they
 * differ, fills the scene and asset download lists and picks COMPLETE, NOT_ENOUGH_SPACE or
 * WAIT_USER. StreamBundles then runs a coroutine that requests one bundle at a time, waiting on a
 * flag that the request callback raises after writing the file and its hash sidecar. A throttled
 * timer sets TIMEOUT after a stall, and Complete stores the new timestamp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssetBundles.Model;
using BestHTTP;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using PatchData = AssetBundles.PatchData;

namespace AssetBundles
{
    /// <summary>
    /// Must be disposed to drop the base-address subscription and any running stall timer.
    /// </summary>
    public class HttpPatchService : IPatchService, IDisposable
    {
        private HTTPRequest _bundleListRequest;
        private HTTPRequest _bundleRequest;
        
        /// <summary>
        /// Holds the parsed list from the last successful list request; the download lists are
        /// rebuilt from it and Complete reads its buildTimestamp.
        /// </summary>
        private ContentsInfo _newBundleInfo = new ContentsInfo();

        //> 다운 리스트
        private List<BundleFileInfo> _sceneBundleListToDownLoad = new List<BundleFileInfo>();
        /// <summary>
        /// Asset bundles to fetch, downloaded after the scene list; both lists are refilled by
        /// MakeNeedUpdateListFromDownloadedJson and emptied by Clear.
        /// </summary>
        private List<BundleFileInfo> _assetBundleListToDownLoad = new List<BundleFileInfo>();

        private ulong _totalPatchSize;
        private int _totalPatchFileCount;

        private int _nowDownloaded;

        /// <summary>
        /// Raised by OnBundleRequestCallback when a bundle request finishes; the download coroutine
        /// polls it on each yield before it starts the next request.
        /// </summary>
        private bool _singleBundleDownCompleteTrigger = false;

        private System.Collections.Generic.IEnumerator<float> _donwloadCoroutine;

        /// <summary>
        /// Accumulates the streamed fragments of the current bundle; it is created on the first
        /// fragment batch and set back to null after the file is written, so the next bundle starts
        /// with a fresh stream.
        /// </summary>
        private MemoryStream _nowDownloadingStream = null;
        private BundleFileInfo _nowDownloadingBundleFileInfo;
        
        private readonly Bundle.IAssetPathUtil _assetPathUtil;

        private readonly ITiming _timing;

        private readonly Model.Patch _patchModel;

        public HttpPatchService(Bundle.IAssetPathUtil assetPathUtil, ITiming timing, Model.Patch patchModel, PatchModel patchInfoModel)
        {
            _assetPathUtil = assetPathUtil;
            _timing = timing;
            // Each non-empty bundleDownUrl rebuilds the base address, adding a '/' when missing;
            // for example "base" and "base/" both become "base/AssetBundles/". The filter also
            // keeps the last-character index below from running on an empty string.
            _patchInfoDisposable = patchInfoModel.Data.Where(a => false == string.IsNullOrEmpty(a.bundleDownUrl)).Subscribe(e =>
            {
                String url = e.bundleDownUrl;
                if (false == url[url.Length - 1].Equals('/'))
                {
                    url = StrBuilder.AppendThis(url, '/');
                }
            
                _baseAddr = url + StrBuilder.AppendThis("AssetBundles", '/');
            });

            _patchModel = patchModel;

            // 먼저 타임아웃 시간 설정.
            HTTPManager.RequestTimeout = TimeSpan.FromSeconds(10);
        }

        private string _baseAddr;
        
        private readonly IDisposable _patchInfoDisposable;
        private IDisposable _processDeltaTimeDisposable;

        /// <summary>
        /// Restarts the stall timer. The previous subscription is dropped first so only one timer
        /// runs; Throttle fires once the time value has not changed for HTTPManager.RequestTimeout
        /// (10 seconds here), and Take(1) makes it set TIMEOUT only once.
        /// </summary>
        private void StartTimeOutCheck()
        {
            StopTimeOutCheck();
            
            _processDeltaTimeDisposable = _processDeltaTime.Throttle(HTTPManager.RequestTimeout).Take(1).Subscribe(e =>
            {
                _patchModel.State = Patch.PatchState.TIMEOUT;
            });
            // Pushes an initial time so the throttle window starts now, even if no progress ever
            // arrives.
            UpdateTimeOutCheck();
        }
        

        /// <summary>
        /// Progress and fragment callbacks call this; each new Time.time value restarts the
        /// throttle window. Two calls in the same frame give the same value, which ReactiveProperty
        /// does not emit again.
        /// </summary>
        private void UpdateTimeOutCheck()
        {
            _processDeltaTime.Value = Time.time;
        }
        
        private void StopTimeOutCheck()
        {
            _processDeltaTimeDisposable.SafeDispose();
        }
        
        private readonly ReactiveProperty<float> _processDeltaTime = new ReactiveProperty<float>(0);
        private float startTime;

        private ulong TotalPatchSize 
        { 
            get => _totalPatchSize;
            set => _totalPatchSize = value;
        }
        
        public int TotalPatchFileCount 
        {
            get => _totalPatchFileCount;
            private set => _totalPatchFileCount = value;
        }

        public int NowPatchedCount
        {
            get => _nowDownloaded;
            private set => _nowDownloaded = value;
        }

        /// <summary>
        /// Stores the new build timestamp, so the next IsSameVersion call matches it and the list
        /// check reports UPTODATE_VERSION, then resets the lists, counters and model.
        /// </summary>
        public void Complete()
        {
            UpdateVersionInDevice(_newBundleInfo.buildTimestamp);   // 버전 파일 내용 갱신

            Clear();
        }

        /// <summary>
        /// Takes no action for any state; only WAIT_USER leads to an error log.
        /// </summary>
        public void Retry(Model.Patch.PatchState prefState)
        {
            switch (prefState)
            {
                case Model.Patch.PatchState.NONE:
                case Model.Patch.PatchState.UPDATE_LIST:
                    break;
                case Model.Patch.PatchState.DOWNLOAD:
                    break;
                case Model.Patch.PatchState.COMPLETE:
                    break;
                case Model.Patch.PatchState.UPTODATE_VERSION:
                    break;
                case Model.Patch.PatchState.NOT_ENOUGH_SPACE:
                    break;
                case Model.Patch.PatchState.WAIT_USER:
                    Debug.LogError("Patch.PatchState.WAIT_USER 스텝은 없는데 누가 호출함?");
                    break;
            }
        }

        /// <summary>
        /// Stops the download coroutine and drops all per-run data; StreamBundleList calls it first
        /// so a new list check starts from empty lists and zero counters.
        /// </summary>
        private void Clear()
        {
            _timing.StopCoroutine(_donwloadCoroutine);
            _donwloadCoroutine = null;
            _nowDownloadingBundleFileInfo = null;
            _patchModel.Clear();
            TotalPatchSize = 0;
            TotalPatchFileCount = 0;
            NowPatchedCount = 0;
            _assetBundleListToDownLoad.Clear();
            _sceneBundleListToDownLoad.Clear();
        }

        /// <summary>
        /// Starts the list check: it makes sure the bundle root exists, then requests
        /// &lt;base&gt;&lt;platform&gt;/assetbundleinfo.json with caching disabled. The result
        /// arrives in OnBundleListRequestCallback.
        /// </summary>
        public void StreamBundleList()
        {
            Clear();
            
            if (!Directory.Exists(_assetPathUtil.AssetBundleRootPath))
            {
                Directory.CreateDirectory(_assetPathUtil.AssetBundleRootPath);
            }
            
            string url = MakeBundleListJsonAddress(_baseAddr);

            // A malformed address only logs an error, and the method returns before State is set
            // to UPDATE_LIST.
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                Debug.LogError("잘못된 번들 주소 [" + url + "]");
                return;
            }
            
            _bundleListRequest = new HTTPRequest(new Uri(url), OnBundleListRequestCallback)
            {
                UseStreaming = false,
                DisableCache = true,
                EnableTimoutForStreaming = true,
            };
            
            _bundleListRequest.Send();
            
            _patchModel.State = Model.Patch.PatchState.UPDATE_LIST;
        }


        /// <summary>
        /// Starts or restarts the download. A running coroutine is stopped and its request aborted
        /// with its callbacks detached first, so the abort cannot reach OnBundleRequestCallback and
        /// change State.
        /// </summary>
        public void StreamBundles()
        {
            if (_donwloadCoroutine != null)
            {
                // 아직 이전이 안끝남.
                _timing.StopCoroutine(_donwloadCoroutine);

                if (_bundleRequest != null)
                {
                    _bundleRequest.Callback = null;
                    _bundleRequest.OnProgress = null;
                    _bundleRequest.Abort();
                }
            }

            // A state at or past DOWNLOAD means an earlier run was cut off. The lists are rebuilt
            // against the files now on disk, so bundles already written with a matching hash file
            // are skipped, and the count restarts at zero.
            if (_patchModel.State >= Model.Patch.PatchState.DOWNLOAD)
            {
                // 리스트 중간에 끊겼음. 여기서 리셋 하고 다시 시작
                MakeNeedUpdateListFromDownloadedJson();
                
                _nowDownloadingBundleFileInfo = null;
                _nowDownloadingStream = null;
                _patchModel.Clear();
                NowPatchedCount = 0;
            }

            StartTimeOutCheck();
            // The timer starts before the coroutine, so a first request that never makes progress
            // still ends in TIMEOUT.
            _donwloadCoroutine = _timing.StartCoroutine(DownLoadAssetBundles());

            _patchModel.State = Model.Patch.PatchState.DOWNLOAD;
        }

        /// <summary>
        /// Downloads the scene bundles first, then the asset bundles, strictly one request at a
        /// time. Each request streams in fragments of 5 MiB (5 * 1024 * 1024 bytes) and the loop
        /// yields until the callback raises the trigger. startTime feeds the total-time log on
        /// completion.
        /// </summary>
        private System.Collections.Generic.IEnumerator<float> DownLoadAssetBundles()
        {
            startTime = Time.time;

            foreach (BundleFileInfo item in _sceneBundleListToDownLoad)
            {
                _nowDownloadingBundleFileInfo = item;
                _patchModel.Init(item.size, item.name);

                string URL = MakeBundleAddress(_baseAddr, item.name);

                _bundleRequest = new HTTPRequest(new Uri(URL), OnBundleRequestCallback)
                {
                    UseStreaming = true,
                    DisableCache = true,
                    StreamFragmentSize = 5 * 1024 * 1024,
                    OnProgress = OnDownLoad
                };

                _bundleRequest.Send();

                _patchModel.Init(item.size, item.name);

                _singleBundleDownCompleteTrigger = false;

                // When a request ends in an error state the callback does not raise the trigger,
                // so this loop keeps waiting until StreamBundles or Clear stops the coroutine.
                while (false == _singleBundleDownCompleteTrigger)
                {
                    yield return _timing.Next();
                }
            }

            foreach (BundleFileInfo item in _assetBundleListToDownLoad)
            {
                _nowDownloadingBundleFileInfo = item;
                _patchModel.Init(item.size, item.name);

                string URL = MakeBundleAddress(_baseAddr, item.name);

                _bundleRequest = new HTTPRequest(new Uri(URL), OnBundleRequestCallback)
                {
                    UseStreaming = true,
                    StreamFragmentSize = 5 * 1024 * 1024,
                    OnProgress = OnDownLoad
                };

                _bundleRequest.Send();

                _singleBundleDownCompleteTrigger = false;

                while (false == _singleBundleDownCompleteTrigger)
                {
                    yield return _timing.Next();
                }
            }

            _bundleRequest.Dispose();

            yield break;
        }

        /// <summary>
        /// Mirrors the downloaded byte count into the model and counts as activity for the stall
        /// timer.
        /// </summary>
        private void OnDownLoad(HTTPRequest originalRequest, long downloaded, long downloadLength)
        {
            _patchModel.DownloadedSize = (ulong) downloaded;
            
            UpdateTimeOutCheck();
        }

        /// <summary>
        /// Chooses the next State from the list response. A failed or unparseable response gives
        /// ERROR, a timestamp equal to the stored one gives UPTODATE_VERSION, and otherwise the
        /// download lists are built and the state depends on the file count and free space.
        /// </summary>
        private void OnBundleListRequestCallback(HTTPRequest req, HTTPResponse resp)
        {
            switch (req.State)
            {
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        if (MakeBundlesInfoFromFile(resp.DataAsText, ref _newBundleInfo))
                        {
                            if (false == IsSameVersion(_newBundleInfo.buildTimestamp))
                            {
                                MakeNeedUpdateListFromDownloadedJson();
                                
                                // Zero files means every listed bundle already matches its hash
                                // file, so no download is needed; the new timestamp is still
                                // stored only when Complete is called.
                                if (0 == TotalPatchFileCount)
                                {
                                    _patchModel.State = Patch.PatchState.COMPLETE;
                                }
                                else if (TotalPatchSize + (1 * 1024) /* 하시 파일 size + 1k */ > DiskSpace.FreeSize)
                                {
                                    // Example: 10 MiB of bundles needs more than 10 MiB + 1 KiB
                                    // free. With exactly 10 MiB + 1 KiB free the condition is
                                    // false and the state goes to WAIT_USER.
                                    _patchModel.State = Patch.PatchState.NOT_ENOUGH_SPACE;
                                }
                                else
                                {
                                    // Downloading does not start here; it begins only when
                                    // StreamBundles is called.
                                    _patchModel.State = Patch.PatchState.WAIT_USER;
                                }
                            }
                            else
                            {
                                _patchModel.State = Patch.PatchState.UPTODATE_VERSION;
                            }
                        }
                        else
                        {
                            _patchModel.State = Patch.PatchState.ERROR;
                        }
                    }
                    else
                    {
                        _patchModel.State = Patch.PatchState.ERROR;
                    }

                    _bundleListRequest.Dispose();
                    break;
                case HTTPRequestStates.Aborted:
                case HTTPRequestStates.Error:
                case HTTPRequestStates.ConnectionTimedOut:
                case HTTPRequestStates.TimedOut:
                    // On transport failures the request reference is dropped rather than disposed,
                    // and the state is mapped by ConvertError.
                    _bundleListRequest = null;
                    _patchModel.State = ConvertError(req.State);
                    break;
            }

            resp?.Dispose();
            resp = null;
        }

        /// <summary>
        /// With streaming on, Processing callbacks deliver fragments as they arrive and Finished
        /// delivers the rest; both append to the same stream before it is written to disk.
        /// </summary>
        private void OnBundleRequestCallback(HTTPRequest req, HTTPResponse resp)
        {
            switch (req.State)
            {
                case HTTPRequestStates.Processing:
                    UpdateTimeOutCheck();
                    
                    // 다운로딩 시간초과 계산
                    ProcessFragments(resp.GetStreamedFragments(), ref _nowDownloadingStream);
                    break;
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        UpdateTimeOutCheck();

                        ProcessFragments(resp.GetStreamedFragments(), ref _nowDownloadingStream);

                        _patchModel.DownloadedSize = _patchModel.FileSize;

                        // The hash sidecar is written only after the bundle file is written, so
                        // MakeNeedUpdateListFromBundleList skips this bundle on the next check.
                        if (MakeMemoryStreamToFile(_nowDownloadingStream, _assetPathUtil.AssetBundleRootPath, _nowDownloadingBundleFileInfo.name))
                        {
                            // 파일 하나를 갱신할 때마다 해시 파일을 갱신한다.
                            MakeHashFile(_assetPathUtil.AssetBundleRootPath, _nowDownloadingBundleFileInfo);

                            NowPatchedCount++;
                            _patchModel.NowDownloadedCount = NowPatchedCount;

                            // Example: with 3 files, the third success makes NowPatchedCount 3,
                            // and 3 <= 3, so State becomes COMPLETE and the stall timer stops.
                            if (CheckAllBundlesDownloaded(NowPatchedCount))
                            {
                                Debug.Log("토탈 시간 " + (Time.time - startTime) + "초");

                                _patchModel.State = Patch.PatchState.COMPLETE;

                                StopTimeOutCheck();
                            }
                        }
                        else
                        {
                            // 파일 생성 에러시 해시파일 무조건 삭제 (첫빌드에 스트리밍 에셋 폴더에서 Load 체킹할 때 대비)
                            DeleteHashFile(_assetPathUtil.AssetBundleRootPath, _nowDownloadingBundleFileInfo);

                            _patchModel.State = Patch.PatchState.ERROR;
                        }

                        _nowDownloadingStream = null;
                    }
                    else
                    {
                        string errMsg =
                            $"Request finished Successfully, but the server sent an error. Status Code: {resp.StatusCode}-{resp.Message} Message: {resp.DataAsText}";
                        
                        _patchModel.State = Patch.PatchState.ERROR;
                    }

                    // Raised after a written file and after a server error alike, so the coroutine
                    // moves on to the next bundle in either case.
                    _singleBundleDownCompleteTrigger = true;
                    break;
                case HTTPRequestStates.Aborted:
                case HTTPRequestStates.Error:
                case HTTPRequestStates.ConnectionTimedOut:
                case HTTPRequestStates.TimedOut:
                    // Stops the stall timer and leaves the trigger unset, so the coroutine waits
                    // until a restart.
                    _patchModel.State = ConvertError(req.State);
                    
                    StopTimeOutCheck();
                    break;
                default:
                    break;
            }

            resp?.Dispose();
            resp = null;
        }

        /// <summary>
        /// Maps the four failure states to their patch states; any other request state yields NONE.
        /// </summary>
        public static Patch.PatchState ConvertError(HTTPRequestStates state)
        {
            Patch.PatchState patchState = Patch.PatchState.NONE;
            switch (state)
            {
                case HTTPRequestStates.Error:
                    patchState = Patch.PatchState.ERROR;
                    break;

                case HTTPRequestStates.Aborted:
                    patchState = Patch.PatchState.ABORTED;
                    break;

                case HTTPRequestStates.ConnectionTimedOut:
                    patchState = Patch.PatchState.CONNECTION_TIMEOUT;
                    break;

                case HTTPRequestStates.TimedOut:
                    patchState = Patch.PatchState.TIMEOUT;
                    break;

                default:
                    break;
            }

            return patchState;
        }

        /// <summary>
        /// Appends each fragment to the stream, creating it on first use through ref so the
        /// caller's field keeps it across callbacks. Returns the bytes appended, or 0 when there
        /// are no fragments. If a write throws it logs and returns 0, and the earlier fragments of
        /// that batch are already in the stream.
        /// </summary>
        private static ulong ProcessFragments(List<byte[]> fragments, ref MemoryStream stream)
        {
            if (fragments == null)
            {
                return 0;
            }

            if (stream == null)
            {
                stream = new MemoryStream();
            }

            try
            {
                ulong length = 0;
                foreach (var buff in fragments)
                {
                    stream.Write(buff, 0, buff.Length);
                    length += (ulong) buff.Length;
                }

                return length;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return 0;
            }
        }

        /// <summary>
        /// Compares the stored bundle version with the list's timestamp as parsed DateTime values,
        /// so differently formatted strings for the same moment count as equal. An unparseable
        /// stored value becomes DateTime.MinValue. An unparseable or empty incoming value is always
        /// treated as different.
        /// </summary>
        public static bool IsSameVersion(string version)
        {
            string saved = PlayerPrefs.GetString("bundleVersion", "1970-01-01");
            DateTime now;
            if (false == DateTime.TryParse(saved, out now))
            {
                now = DateTime.MinValue;
            }

            DateTime other;
            if (false == DateTime.TryParse(version, out other))
            {
                return false;
            }
            
            return now == other;
        }

        /// <summary>
        /// Rebuilds both download lists and the totals from _newBundleInfo, then copies the totals
        /// into the model. Clearing first matters because the helper only appends.
        /// </summary>
        private void MakeNeedUpdateListFromDownloadedJson()
        {
            TotalPatchSize = 0;
            TotalPatchFileCount = 0;
            _assetBundleListToDownLoad.Clear();
            _sceneBundleListToDownLoad.Clear();

            //> 공식
            //> Hash 값을 비교해서 로컬 파일과 다른 목록이 필요한 목록
            //> 필요한 Assetbundle 크기 총합
            MakeNeedUpdateListFromBundleList(_assetPathUtil.AssetBundleRootPath, _newBundleInfo.assetbundleList,
                ref _assetBundleListToDownLoad);
            TotalPatchSize += (ulong) _assetBundleListToDownLoad.Sum(e => e.size);
            TotalPatchFileCount += _assetBundleListToDownLoad.Count;


            MakeNeedUpdateListFromBundleList(_assetPathUtil.AssetBundleRootPath, _newBundleInfo.scenebundleList,
                ref _sceneBundleListToDownLoad);
            TotalPatchSize += (ulong) _sceneBundleListToDownLoad.Sum(e => e.size);
            TotalPatchFileCount += _sceneBundleListToDownLoad.Count;

            _patchModel.TotalSize = TotalPatchSize;
            _patchModel.TotalFileCount = TotalPatchFileCount;
        }

        /// <summary>
        /// 새 번들들 정보가 담긴 리스트를 받아서, 다운로드 받아야 하는 번들을 리스트에 추가
        /// </summary>
        /// <param name="rootPath">로컬 번들 루트 경로</param>
        /// <param name="downloadedList">비교할 번들들이 담겨있는 리스트</param>
        /// <param name="toDownloadList">필요한 목록을 담을 리스트. [ref]</param>
        public static void MakeNeedUpdateListFromBundleList(string rootPath, IEnumerable<BundleFileInfo> downloadedList, ref List<BundleFileInfo> toDownloadList)
        {
            // A bundle is added when its path would leave the root, the file or its .hash sidecar
            // is missing, the sidecar is empty or has fewer than two space-separated fields, or
            // either field differs. Example: a sidecar holding "h1 42" matches an entry with hash
            // h1 and crc 42; any fields after the second are ignored.
            foreach(BundleFileInfo Item in downloadedList)
            {
                bool bNeedUpdate = false;
                string localPath = Path.Combine(rootPath, Item.name);
                if (false == IsInsideRoot(rootPath, localPath))
                {
                    // 루트 밖을 가리키는 경로는 로컬 파일을 읽지 않는다.
                    bNeedUpdate = true;
                }
                else if (File.Exists(localPath))
                {
                    localPath = StrBuilder.AppendThis(localPath, ".hash");
                    if (File.Exists(localPath))
                    {
                        byte[] fileBytes = File.ReadAllBytes(localPath);
                        
                        if (fileBytes != null)
                        {
                            string hashText = System.Text.Encoding.Default.GetString(fileBytes);
                            
                            if (false == string.IsNullOrEmpty(hashText))
                            {
                                string[] hashValues = hashText.Split(' ');

                                if (hashValues.Length < 2)
                                {
                                    bNeedUpdate = true;
                                }
                                else if (hashValues[0] != Item.hash         // 해시 검사
                                      || hashValues[1] != Item.crc.ToString())   // CRC 검사
                                {
                                    bNeedUpdate = true;
                                }
                            }
                            else
                            {
                                // 해시파일 비어있는 경우 업데이트 필요
                                bNeedUpdate = true;
                            }
                        }
                    }
                    else
                    {
                        // 해시파일 없는 경우 업데이트 필요
                        bNeedUpdate = true;
                    }
                }
                else
                {
                    // 없는 경우도 업데이트 필요
                    bNeedUpdate = true;
                }

                if (bNeedUpdate)
                {
                    toDownloadList.Add(Item);
                }
            }
        }

        /// <summary>
        /// The list file sits beside the bundles, so its address follows the same
        /// &lt;base&gt;&lt;platform&gt;/&lt;name&gt; pattern.
        /// </summary>
        public static string MakeBundleListJsonAddress(string baseAddr)
        {
            return MakeBundleAddress(baseAddr, "assetbundleinfo.json");
        }

        /// <summary>
        /// Example: base "B/AssetBundles/" and bundle "ui" give
        /// "B/AssetBundles/&lt;platform&gt;/ui", with the platform segment taken from
        /// Utility.GetPlatformName.
        /// </summary>
        public static string MakeBundleAddress(string baseAddr, string bundleName)
        {
            return string.Format(StrBuilder.AppendThis(baseAddr, "{0}/{1}"), Utility.GetPlatformName(), bundleName);
        }

        /// <summary>
        /// Replaces bundlesInfo only when deserialization succeeds. On empty input or a JSON error
        /// the previous value is kept and false is returned.
        /// </summary>
        public static bool MakeBundlesInfoFromFile(string jsonString, ref ContentsInfo bundlesInfo)
        {
            if (string.IsNullOrEmpty(jsonString))
            {
                return false;
            }

            try
            {
                bundlesInfo = JsonConvert.DeserializeObject<ContentsInfo>(jsonString);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Writes the whole buffered bundle in one call. Before that it checks that the target
        /// stays under the root and creates the directory, taken as everything before the last '/'.
        /// Returns false for an escaping path, a path with no '/', or a write exception.
        /// </summary>
        public static bool MakeMemoryStreamToFile(MemoryStream stream, string path, string fileName)
        {
            string fullPath = Path.Combine(path, fileName);

            if (false == IsInsideRoot(path, fullPath))
            {
                Debug.LogError("번들 경로가 루트 밖을 가리킴 [" + fileName + "]");
                return false;
            }

            int index = fullPath.LastIndexOf('/');
            if (0 > index)
                return false;

            string dir = fullPath.Substring(0,index);
            if (false == Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            
            bool result = false;
            try
            {
                File.WriteAllBytes(fullPath, stream.ToArray());
                result = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                result = false; 
            }

            return result;
        }

        public static void MakeHashFile(string rootPath, BundleFileInfo bundleFileInfo)
        {
            try
            {
                string hashPath = Path.Combine(rootPath, bundleFileInfo.name + ".hash");
                if (false == IsInsideRoot(rootPath, hashPath))
                {
                    return;
                }

                // The sidecar format is "<hash> <crc>", the two fields that
                // MakeNeedUpdateListFromBundleList splits on a space.
                File.WriteAllBytes(hashPath, System.Text.Encoding.UTF8.GetBytes(bundleFileInfo.hash + " " + bundleFileInfo.crc));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Missing or escaping paths are skipped and exceptions are only logged, so this never
        /// throws into the download callback.
        /// </summary>
        public static void DeleteHashFile(string rootPath, BundleFileInfo bundleFileInfo)
        {
            try
            {
                string deletePath = Path.Combine(rootPath, bundleFileInfo.name + ".hash");
                if (false == IsInsideRoot(rootPath, deletePath) || false == File.Exists(deletePath))
                {
                    return;
                }
                
                File.Delete(deletePath);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }


        /// <summary>
        /// Resolves both paths to absolute form so ".." segments collapse, then requires the target
        /// to start with the root plus a trailing separator. The separator stops root "R" from
        /// accepting "R2/x". An empty root means the current directory, and any path exception
        /// counts as outside.
        /// </summary>
        private static bool IsInsideRoot(string rootPath, string fullPath)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(rootPath) ? "." : rootPath);
                if (false == root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }

                string target = Path.GetFullPath(fullPath);
                return target.StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool CheckAllBundlesDownloaded(int nowCount)
        {
            return TotalPatchFileCount <= nowCount;
        }

        /// <summary>
        /// Uses the same PlayerPrefs key that IsSameVersion reads.
        /// </summary>
        private void UpdateVersionInDevice(string version)
        {
            PlayerPrefs.SetString("bundleVersion", version);
            _patchModel.VersionString = version;
        }

        /// <summary>
        /// Drops the base-address subscription and any stall timer.
        /// </summary>
        public void Dispose()
        {
            _patchInfoDisposable.SafeDispose();
            StopTimeOutCheck();
        }
    }
}
