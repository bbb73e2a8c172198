/*
 * Fills a row of item holders from item-name strings. Each name is parsed into the Item enum and
 * mapped to an icon sprite and a prefab, and both are passed to the holder's Init. Empty names
 * hide their holder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemHoldersGroup : MonoBehaviour {

    [SerializeField] private List<ItemHolder> itemHolders;
    [SerializeField] private Sprite extendableSprite;
    [SerializeField] private Sprite disappearBarSprite;
    [SerializeField] private Sprite conveyerSprite;
    [SerializeField] private Sprite risingBarSprite;
    [SerializeField] private Sprite fixedBarSprite;
    [SerializeField] private Sprite acceleratorSprite;
    [SerializeField] private GameObject extendablePrefab;
    [SerializeField] private GameObject disppearBarPrefab;
    [SerializeField] private GameObject conveyerPrefab;
    [SerializeField] private GameObject risingBarPrefab;
    [SerializeField] private GameObject fixedBarPrefab;
    [SerializeField] private GameObject acceleratorPrefab;

    /// <summary>
    /// Needs at least seven holders. The first six take the arguments in order, and the seventh is
    /// always hidden.
    /// </summary>
    public void SetItems(string item1, string item2, string item3,
                         string item4, string item5, string item6) {
        SetItemHolder(itemHolders[0], item1);
        SetItemHolder(itemHolders[1], item2);
        SetItemHolder(itemHolders[2], item3);
        SetItemHolder(itemHolders[3], item4);
        SetItemHolder(itemHolders[4], item5);
        SetItemHolder(itemHolders[5], item6);
        itemHolders[6].gameObject.SetActive(false);
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws on a name that is not an Item member. Wall,
    /// Enlarger, ImmuneSphere and Eraser parse but fall to the default and return null.
    /// </summary>
    private GameObject itemPrefab(string itemString) {
        switch ((Item)Enum.Parse(typeof(Item), itemString)) {
        case Item.ExtendableBar:
            return extendablePrefab;
        case Item.DisappearBar:
            return disppearBarPrefab;
        case Item.Conveyer:
            return conveyerPrefab;
        case Item.RisingBar:
            return risingBarPrefab;
        case Item.FixedBar:
            return fixedBarPrefab;
        case Item.Accelerator:
            return acceleratorPrefab;
        default:
            return null;
        }
    }

    /// <summary>
    /// Same mapping as itemPrefab but for the icon, so a new item needs a case in both switches.
    /// </summary>
    public Sprite IconSprite(string itemString) {
        switch ((Item)Enum.Parse(typeof(Item), itemString)) {
        case Item.ExtendableBar:
            return extendableSprite;
        case Item.DisappearBar:
            return disappearBarSprite;
        case Item.Conveyer:
            return conveyerSprite;
        case Item.RisingBar:
            return risingBarSprite;
        case Item.FixedBar:
            return fixedBarSprite;
        case Item.Accelerator:
            return acceleratorSprite;
        default:
            return null;
        }
    }

    public void SetItemHolder(ItemHolder holder, string itemString) {
        // Null or empty strings hide the holder without parsing, so only non-empty names must be
        // valid Item members.
        if (!string.IsNullOrEmpty(itemString)) {
            holder.Init(IconSprite(itemString), itemPrefab(itemString));
        } else {
            holder.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// These names must match the strings passed to SetItems exactly, because they are parsed by
    /// name.
    /// </summary>
    public enum Item {
        ExtendableBar,
        DisappearBar,
        Conveyer,
        RisingBar,
        FixedBar,
        Accelerator,
        Wall,
        Enlarger,
        ImmuneSphere,
        Eraser,
    }
}
