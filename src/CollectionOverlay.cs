/*
 * Opens the collection screen and initializes each handler with the collectible type at its array
 * position. When a remote theme is active, it also shows the themed design image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class CollectionOverlay : BaseBundledOverlay<CollectionOverlay>
{
    [SerializeField] CollectionItemHandler[] collections = new CollectionItemHandler[5];

    [SerializeField] Image collectionsDesign;

    private void Start()
    {
        if(!RemoteSettingsManager.GameTheme.Equals("none") && !RemoteSettingsManager.GameTheme.Equals(string.Empty))
        {
            collectionsDesign.sprite = MonoManager<GameThemeManager>.Instance.collectionsDesign;
            collectionsDesign.gameObject.SetActive(true);
        }
    }

    public override void Open()
    {
        base.Open();
        for(int i = 0; i < collections.Length; i++)
        {
            // Index i is cast to CollectiblesType, so the handlers in the array must follow the
            // order of the enum.
            collections[i].Init((CollectiblesType)i);
        }
    }

    public override void Close()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        base.Close();
    }
}
