/*
 * Holds reactive temperature, city and weather-sprite values for a UI to bind to, and fills them
 * from a GeoData reply. SetGetData copies the temperature and region, passes every news headline
 * to the shared NewsSystemInfoViewModel, and turns the numeric weather condition into a sprite
 * name for the atlas at WeatherAtlas.
 */
using System;
using Protocol;
using UniRx;

public class AreaViewModel
{
		private readonly NewsSystemInfoViewModel _newsSystemInfoViewModel;
		public string WeatherAtlas = "UI/Atlas/item/ItemIconAtlas";
		readonly ReactiveProperty<int> _temp = new ReactiveProperty<int>();
		readonly ReactiveProperty<string> _city = new ReactiveProperty<string>();
		/// <summary>
		/// Starts as "weather_44" so a sprite name exists before any data arrives.
		/// </summary>
		readonly ReactiveProperty<string> _weatherCode = new ReactiveProperty<string>("weather_44");
		readonly ReactiveCommand<bool> _tweenAlphaCheck = new ReactiveCommand<bool>();
		private readonly Range<int> _weatherCodeRange = new Range<int>(0, 47);

		public AreaViewModel(NewsSystemInfoViewModel newsSystemInfoViewModel)
		{
				_newsSystemInfoViewModel = newsSystemInfoViewModel;
		}

		public ReactiveProperty<int> Temp { get { return _temp; } }

		public ReactiveProperty<string> City { get { return _city; } }

		public ReactiveProperty<string> WeatherCode { get { return _weatherCode; } }

		public ReactiveCommand<bool> TweenAlphaCheck { get { return _tweenAlphaCheck; } }

		public void SetGetData(GeoData geoData)
		{
				// Without a weather item and its condition nothing is updated, not even the city
				// or the headlines.
				if (geoData.weather.item.IsNull() || geoData.weather.item.condition.IsNull())
				{
						return;
				}
				_temp.Value = geoData.weather.item.condition.temp;
				_city.Value = geoData.region;
				if (geoData.news != null && geoData.news.data != null && geoData.news.data.Count != 0)
				{
						foreach (var item in geoData.news.data)
						{
								_newsSystemInfoViewModel.AddHeadlineTitle(item.headline);
						}
				}

				SetWeatherCode(geoData.weather.item.condition.code);
		}

		private void SetWeatherCode(int weatherCode)
		{
				// A code inside the 0 to 47 range becomes "weather_32" for 32; a code such as -1
				// or 3200 falls back to "weather_na".
				if (_weatherCodeRange.ContainsValue(weatherCode))
				{
						_weatherCode.Value = string.Format("weather_{0}", weatherCode);
				}
				else
				{
						_weatherCode.Value = "weather_na";
				}
		}
}
