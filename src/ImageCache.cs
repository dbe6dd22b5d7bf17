using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A downloaded player image and when it was stored, kept under its URL in the image cache.
/// </summary>
[Serializable]
public class ImageCache
{
    public Sprite sprite;
    public DateTime dateStored;

    public static void AddImageToCache(string url, DateTime dateStored, Sprite sprite, Dictionary<string, ImageCache> cache)
    {
        cache.Add(url, new ImageCache { sprite = sprite, dateStored = dateStored });
    }

    public static void UpdateImageCache(string url, DateTime dateStored, Sprite sprite, Dictionary<string, ImageCache> cache)
    {
        cache[url] = new ImageCache { sprite = sprite, dateStored = dateStored };
    }
}
