using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A downloaded player image and the time it was stored, kept by URL in GameManager's cache (and
/// saved with ES2 under "SavedPlayers").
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
