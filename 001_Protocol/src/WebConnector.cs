using System;
using System.IO;
using System.Linq;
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

    public WebConnector(AreaViewModel areaViewModel)
    {
        _areaViewModel = areaViewModel;
    }

    public void Initialize()
    {
        var url = File.ReadAllLines(Path.Combine(Application.dataPath, "Settings.txt"))
            .Where(line => line.StartsWith("area.url="))
            .Select(line => line.Substring("area.url=".Length).Trim())
            .FirstOrDefault();
        if (string.IsNullOrEmpty(url)) return;
        new HTTPRequest(new Uri(url), (request, response) =>
        {
            if (response != null && response.IsSuccess)
                _areaViewModel.SetGetData(JsonConvert.DeserializeObject<GeoData>(response.DataAsText));
            else
                Debug.LogError("WebConnector: no area data from " + url);
        }).Send();
    }
}
