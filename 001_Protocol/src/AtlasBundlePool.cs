/*
 * Loads, from asset bundles, every portrait atlas listed in the DefPortrait table plus a fixed
 * emoji atlas, and keeps each one's UIAtlas under its lower-cased path. The constructor sets up a
 * watch on the load counter and stores the table once TableLoader delivers it. GatherAllAtlas must
 * run after that, because it reads _defPortrait. Each load callback raises _loadedCount, and
 * WhenAtlasLoaded fires when that count equals the number of requested paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Zenject;
using ModestTree;
using Bundle;

public class AtlasBundlePool : IAtlasPool
{
		private readonly IService _bundleService;
		readonly Dictionary<string, UIAtlas> _atlases = new Dictionary<string, UIAtlas>();
		readonly ReactiveCommand _whenAtlasLoaded = new ReactiveCommand();
		readonly ReactiveProperty<int> _loadedCount = new ReactiveProperty<int>();
		int _atlasCountForLoad = 0;

		readonly CompositeDisposable _disposables = new CompositeDisposable();

		private readonly HashSet<string> _extraAtlasPaths = new HashSet<string>
		{
				"UI/Atlas/common/EmojiAtlas"
		};

		private DefPortrait _defPortrait;

		public AtlasBundlePool(IService bundleService, TableLoader tableLoader)
		{
				_bundleService = bundleService;

				// The target must be positive, so resetting the count to zero at the start of
				// GatherAllAtlas never fires the event.
				_loadedCount
						.Where(e => _atlasCountForLoad > 0 && _atlasCountForLoad == e)
						.Subscribe(_ => _whenAtlasLoaded.Execute())
						.AddTo(_disposables);
				tableLoader
						.ObserveGetTables()
						.Subscribe(c => _defPortrait = c.Resolve<DefPortrait>())
						.AddTo(_disposables);
		}

		public IObservable<Unit> WhenAtlasLoaded { get { return _whenAtlasLoaded; } }

		public void GatherAllAtlas()
		{
				_atlases.Clear();
				_loadedCount.Value = 0;
				_atlasCountForLoad = 0;
				// Paths are lower-cased before they go into the set, so "UI/A" and "ui/a" are
				// loaded once.
				var atlasPaths = new HashSet<string>(_defPortrait.Values.NotNull().Select(d => d.Atals.ToLower()));
				atlasPaths = atlasPaths.Concat(_extraAtlasPaths).ToHashSet();
				_atlasCountForLoad = atlasPaths.Count;

				if (_atlasCountForLoad == 0) return;

				foreach (var atlasPath in atlasPaths)
				{
						var aPath = atlasPath;
						_bundleService.LoadAssetAsync<GameObject>(aPath, (atlas, progress) =>
						{
								var path = aPath;
								// Unfinished or null results still raise the count, so the event
								// fires once every path has reported, even if some atlases are
								// missing.
								if (progress.IsLess(1F) || atlas == null)
								{
										_loadedCount.Value += 1;
								}
								else
								{
										var atlasObj = atlas.GetComponent<UIAtlas>();
										_atlases.Add(path.ToLower(), atlasObj);
										_loadedCount.Value += 1;
								}
						});
				}
		}

		public bool TryGetAtlas(string name, out UIAtlas atlas)
		{
				if (name.IsNullOrEmpty())
				{
						atlas = null;
						return false;
				}

				// Keys are stored lower-cased, so lookups ignore case; a null or empty name
				// returns false.
				name = name.ToLower();

				return _atlases.TryGetValue(name, out atlas);
		}

		public void Dispose()
		{
				_disposables.SafeDispose();
		}
}
