/*
 * Data shape for a region, its weather condition's temperature and code, and a list of news
 * headlines.
 */
using System.Collections.Generic;

public class GeoData
{
    public class Condition { public int temp; public int code; }
    public class Item { public Condition condition; }
    public class Weather { public Item item; }
    public class Headline { public string headline; }
    public class News { public List<Headline> data; }

    public string region;
    public Weather weather;
    public News news;
}
