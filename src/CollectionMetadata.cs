using System;
using UniRx;
using UnityEngine;

/// <summary>
/// The collection (album) items; each item's image and voice come from the asset bundles.
/// </summary>
[CreateAssetMenu(order = 1002)]
public class CollectionMetadata : ScriptableObject
{
    public Item[] items;

    [Serializable]
    public class Item
    {
        /// <summary>
        /// Position in UserCoinData's unlock and read flags.
        /// </summary>
        public int index;
        /// <summary>
        /// True if the gacha can give this item.
        /// </summary>
        public bool gacha;
        public Sprite sprite;
        /// <summary>
        /// Name of the image in the "collection" bundle and of the voice in the "voices" bundle.
        /// </summary>
        public string assetName;
        /// <summary>
        /// Typed on one line, with "\n" for a line break.
        /// </summary>
        public string unlockCondition = "";

        public string FormattedUnlockCondition
        {
            get { return unlockCondition.Replace("\\n", "\n"); }
        }

        public IObservable<Sprite> LoadSpriteAsync()
        {
            return AssetBundleLoader.LoadCollectionImageAsync(assetName)
                .Select(texture => Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }

        public IObservable<AudioClip> LoadVoiceAsync()
        {
            return AssetBundleLoader.LoadVoiceAsync(assetName);
        }
    }
}
