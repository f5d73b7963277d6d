using System;
using UnityEngine;

public class ButtonSale : MonoBehaviour
{
    public Action<GameObject> onButtonClick;
    private StoreKitProduct product;

    // Names the object after the product, which is what the shop buys.
    public void SetData(StoreKitProduct product)
    {
        this.product = product;
        gameObject.name = product.productIdentifier;
    }

    public StoreKitProduct GetData() => product;

    void OnClick() => onButtonClick?.Invoke(gameObject);
}
