using System;
using System.Collections.Generic;
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

/// <summary>
/// Fetches the area data (region, weather and news) from the web address that Assets/Settings.txt
/// names as area.url, when the map starts, and hands it to the area view model.
/// </summary>
public class WebConnector : IInitializable
{
    readonly AreaViewModel _areaViewModel;
    readonly Dictionary<string, string> _settings;

    public WebConnector(AreaViewModel areaViewModel, [Inject(Id = "Settings")] Dictionary<string, string> settings)
    {
        _areaViewModel = areaViewModel;
        _settings = settings;
    }

    public void Initialize()
    {
        if (!_settings.TryGetValue("area.url", out var url) || string.IsNullOrEmpty(url)) return;
        new HTTPRequest(new Uri(url), (request, response) =>
        {
            if (response != null && response.IsSuccess)
                _areaViewModel.SetGetData(JsonConvert.DeserializeObject<GeoData>(response.DataAsText));
            else
                Debug.LogError("WebConnector: no area data from " + url);
        }).Send();
    }
}
