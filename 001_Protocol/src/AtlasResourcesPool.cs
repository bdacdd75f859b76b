/*
 * Has the same pool contract as the bundle-based pool, but takes DefPortrait directly and starts
 * loading in its constructor. Each loaded prefab is instantiated, and its UIAtlas is stored under
 * the path exactly as the table writes it. WhenAtlasLoaded fires when the number of callbacks
 * reaches the number of distinct paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Zenject;
using ModestTree;
using Bundle;

public class AtlasResourcesPool : IAtlasPool
{
		private readonly IService _bundleService;
		readonly Dictionary<string, UIAtlas> _atlases = new Dictionary<string, UIAtlas>();
		readonly ReactiveCommand _whenAtlasLoaded = new ReactiveCommand();
		readonly ReactiveProperty<int> _loadedCount = new ReactiveProperty<int>();
		int _atlasCountForLoad = 0;
		readonly IDisposable _atlasLoadCheckDisposable;

		readonly DefPortrait _defPortrait;

		public AtlasResourcesPool(IService bundleService,DefPortrait defPortrait)
		{
				_bundleService = bundleService;

				// The watch is created before GatherAllAtlas so the count check is in place before
				// any load callback runs.
				_atlasLoadCheckDisposable = _loadedCount
						.Where(e => _atlasCountForLoad > 0 && _atlasCountForLoad == e)
						.Subscribe(_ => _whenAtlasLoaded.Execute());
				_defPortrait = defPortrait;
				GatherAllAtlas();
		}

		public IObservable<Unit> WhenAtlasLoaded { get { return _whenAtlasLoaded; } }

		public void GatherAllAtlas()
		{
				_atlases.Clear();
				_loadedCount.Value = 0;
				_atlasCountForLoad = 0;
				var atlasPaths = new HashSet<string>(_defPortrait.Values.NotNull().Select(d => d.Atals));
				// If the table lists no atlas paths, the target stays zero and WhenAtlasLoaded
				// never fires.
				_atlasCountForLoad = atlasPaths.Count;
				foreach (var atlasPath in atlasPaths)
				{
						var path = atlasPath;
						_bundleService.LoadAssetAsync<GameObject>(path, (atlas, progress) =>
						{
								if (progress.IsLess(1F))
								{
										_loadedCount.Value += 1;
								}
								else
								{
										// The stored atlas belongs to a new instance of the
										// prefab, not to the loaded asset itself.
										var atlasObj = UnityEngine.Object.Instantiate(atlas);
										_atlases.Add(path, atlasObj.GetComponent<UIAtlas>());
										_loadedCount.Value += 1;
								}
						});
				}
		}

		public bool TryGetAtlas(string name, out UIAtlas atlas)
		{
				// The lookup is case-sensitive, so the name must match the table path exactly.
				return _atlases.TryGetValue(name, out atlas);
		}

		public void Dispose()
		{
				_atlasLoadCheckDisposable.SafeDispose();
		}
}
