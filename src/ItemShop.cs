/*
 * Builds the in-app shop. Once billing is ready, it creates one button per purchasable item, skins
 * each with the skin at the same index, orders them by the skin's sort value and slides the panel
 * in. It also listens for restored transactions and reopens the store scene when a restore
 * succeeds; OnDestroy removes that handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemShop : MonoBehaviour
{
    [SerializeField]
    private GameControllerContainer _gameControllerContainer;

    [SerializeField]
    private ShopItemSkin[] _buttonSkins;
    
    [SerializeField]
    private Transform _itemButtonPrefab;

    [SerializeField]
    private Wallet _wallet;

    [SerializeField]
    private GoEaseType _introEaseType = GoEaseType.BackOut;

    [SerializeField]
    private float _introEaseDuration = 1f;

    private List<ShopItemButton> _itemButtons;

    private void Start()
    {
        _gameControllerContainer.WhenUnibillReady(LoadItems);
        Unibiller.onTransactionsRestored += UnibillerOnTransactionsRestored;
    }

    private void OnDestroy()
    {
        Unibiller.onTransactionsRestored -= UnibillerOnTransactionsRestored;
    }

    private void LoadItems()
    {
        _itemButtons = new List<ShopItemButton>();

        // _buttonSkins is indexed in step with the purchasable items, so it needs at least as many
        // entries.
        for (int i = 0; i < Unibiller.AllPurchasableItems.Length; i++)
        {
            var purchasableItem = Unibiller.AllPurchasableItems[i];
            var buttonTransform = (Transform)Instantiate(_itemButtonPrefab);
            buttonTransform.SetParent(transform, false);
            buttonTransform.name = purchasableItem.name;

            var shopItem = buttonTransform.gameObject.GetComponent<ShopItemButton>();
            shopItem.Set(purchasableItem, _buttonSkins[i]);
            _itemButtons.Add(shopItem);
        }

        _itemButtons.Sort((a, b) => a.SortID.CompareTo(b.SortID));
        // Moving each button to the end in sorted order makes the sibling order, and so the
        // layout, follow ascending SortID.
        foreach (var shopItemButton in _itemButtons)
        {
            shopItemButton.transform.SetAsLastSibling();
        }

        // Tweens the panel from local (800, 0, 0) back to its current position over
        // _introEaseDuration.
        transform.localPositionFrom(_introEaseDuration,
            new Vector3(800f, 0f, 0f),
            false).easeType = _introEaseType;
    }

    public void RestorePurchases()
    {
        Unibiller.restoreTransactions();
    }
    
    public void ResetStore()
    {
        _wallet.Reset();
        // Clearing and then restoring rebuilds purchase state from the store. A successful restore
        // reaches UnibillerOnTransactionsRestored, which reopens the store scene.
        Unibiller.clearTransactions();
        Unibiller.restoreTransactions();
    }

    private void UnibillerOnTransactionsRestored(bool success)
    {
        Debug.Log(string.Format("Purchases restored success: {0}!", success));
        if (success)
        {
            _gameControllerContainer.OpenStoreScene();
        }
    }
}
