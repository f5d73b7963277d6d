/*
 * Builds the scene in code: an inactive Scene root holding the managers and their widgets, plus
 * two inactive prefab roots that are registered with Resources. Child writes each widget into the
 * owner's private serialized field by reflection, so the managers receive their references the way
 * Unity would inject them. Awake and OnEnable run only when the root is activated at the end,
 * after every field is filled.
 */
using System.Reflection;
using UnityEngine;
using biscuit;

// The scene the engine would load, and the popups' prefabs.
public static class Scene
{
    public static void Build()
    {
        Transform scene = new GameObject("Scene").transform;
        // Components added under an inactive root skip Awake and OnEnable, so no manager sees an
        // empty field.
        scene.gameObject.SetActive(false);
        Add<GameManager>("GameManager", scene);

        MenuManager menu = Add<MenuManager>("MenuManager", scene);
        Child<UILabel>(menu, "crystals", "Crystals");
        Child<GUIButton>(menu, "btShop", "Shop");
        Child<GUIButton>(menu, "btRemoveAds", "RemoveAds");
        Child<GUIButton>(menu, "btVideo", "Video");

        HeaderMenu header = Add<HeaderMenu>("HeaderMenu", scene);
        Child<UILabel>(header, "notification", "Notification");
        // serverMessage is declared as a GameObject, so the Transform's gameObject is stored in
        // it.
        Child<Transform>(header, "serverMessage", "ServerMessage");

        StoreKitManager shop = Add<StoreKitManager>("StoreKitManager", scene);
        GameObject background = Child<UISprite>(shop, "background", "Background").gameObject;
        // The GUIButton lets an OnClick sent to the background reach an onClick handler.
        background.AddComponent<GUIButton>();
        background.SetActive(false);
        // The item hangs under Container, but its field belongs to the shop.
        Child<ButtonSale>(shop, "firstItemSale", "Item", Child<Transform>(shop, "container", "Container"));

        AccountManager account = Add<AccountManager>("Account", scene);
        Child<UIInput>(account, "email", "Email");
        Child<UIInput>(account, "password", "Password");
        Child<GUIButton>(account, "btSubmit", "Submit");

        SubIAPManager popup = Add<SubIAPManager>("PopupSubscription", null);
        Child<GUIButton>(popup, "btSubMonthly", "SubMonthly");
        Child<GUIButton>(popup, "btClose", "Close");
        // The path must equal the Prefab attribute on the class that loads this object.
        Resources.Register("GUI/PopupSubscription", popup.gameObject);

        MessageBox box = Add<MessageBox>("MessageBox", null);
        Child<UILabel>(box, "title", "Title");
        Child<UILabel>(box, "message", "Message");
        Child<GUIButton>(box, "btOK", "OK");
        Resources.Register("GUI/MessageBox", box.gameObject);

        scene.gameObject.SetActive(true);
    }

    // A prefab's root (no parent) stays inactive.
    static T Add<T>(string name, Transform parent) where T : Component
    {
        GameObject g = new(name);
        if (parent == null)
            g.SetActive(false);
        // Parenting before AddComponent makes the new object inactive under an inactive parent, so
        // the add skips Awake.
        g.transform.parent = parent;
        // Add<Transform> returns the Transform that the constructor already made, instead of
        // adding a second one.
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    // A child of owner (or of parent) with T, set in owner's serialized field.
    static T Child<T>(Component owner, string field, string name, Component parent = null) where T : Component
    {
        T child = Add<T>(name, (parent ?? owner).transform);
        // Only non-public instance fields are found; a missing or public field gives null, and
        // SetValue then throws.
        FieldInfo f = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        f.SetValue(owner, f.FieldType == typeof(GameObject) ? child.gameObject : child);
        return child;
    }
}
