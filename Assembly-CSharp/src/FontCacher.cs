/*
 * At Start, runs one coroutine per configured entry. Each asks its font to rasterise the listed
 * characters into the font texture, in the entry's style and at a size scaled by the required
 * Canvas's scaleFactor.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class FontCacher : MonoBehaviour
{
    [System.Serializable]
    public struct CacheFont
    {
        public string description;
        public Font font;
        public int size;
        public FontStyle style;
        public string characters;
    }

    public CacheFont[] caches;

    // Use this for initialization
    void Start()
    {
        foreach (CacheFont cache in caches)
        {
            StartCoroutine(Cache(cache));
        }
    }

    System.Collections.IEnumerator Cache(CacheFont cache)
    {
        var scaleFactor = GetComponent<Canvas>().scaleFactor;
        // The scaled size is truncated, so size 15 at scaleFactor 1.5 requests 22.
        cache.font.RequestCharactersInTexture(cache.characters, (int)(cache.size * scaleFactor), cache.style);
        yield return null;
    }
}
