/*
 * A bank list entry for one purchasable virtual good. Init rebuilds what the entry shows: a prefab
 * spawned under bg, the type icon, the price, the amount and an optional badge. It also keeps the
 * good, so that a button click passes it to UIBank.Buy. The click listener is attached on enable
 * and cleared on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.IAP;

public class BankItem : GUIItem
{
    [SerializeField]
    Image typeImage;
    [SerializeField]
    Text countText;
    [SerializeField]
    Text priceText;

    int id;

    VirtualGood good;

    [SerializeField]
    GameObject bg;

    [SerializeField]
    GameObject bagePlace;

    [SerializeField, HideInInspector]
    GameObject itemObject;

    [SerializeField, HideInInspector]
    Transform currentBadge;

    public void Init(int id, VirtualGood _good, Sprite typeSprite, GameObject pPrefab, GameObject pBadge, string price, int amount)
    {
        // Destroys the prefab spawned by an earlier Init, so an entry reused for another bundle
        // shows only one spawned object.
        if (itemObject != null)
        {
            Destroy(itemObject);
        }

        itemObject = Instantiate(pPrefab);
        // Parenting first and then resetting local scale and position puts the prefab at the bg
        // origin at unit scale, whatever its own transform was.
        itemObject.transform.SetParent(bg.transform);
        itemObject.transform.localScale = Vector3.one;
        itemObject.transform.localPosition = Vector3.zero;

        this.good = _good;

        this.typeImage.sprite = typeSprite;
        this.priceText.text = price;
        this.countText.text = amount.ToString();

        if (pBadge != null)
        {
            // A new badge is instantiated only when none exists or the current one's name differs
            // from the requested badge's name; otherwise the existing badge is kept and only
            // re-parented.
            if (currentBadge == null || currentBadge.name != pBadge.name)
            {
                if (currentBadge != null)
                    Destroy(currentBadge.gameObject);

                currentBadge = Instantiate(pBadge).transform;
            }

            currentBadge.transform.SetParent(bagePlace.transform);
            // The badge sits at the slot's own origin.
            currentBadge.localPosition = Vector3.zero;
            currentBadge.localScale = Vector3.one;
        }
        else
        {
            // With no badge requested, any previous badge is removed so a stale banner doesn't
            // stay on a reused entry.
            if (currentBadge != null)
                Destroy(currentBadge.gameObject);
        }
    }

    void OnEnable()
    {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnDisable()
    {
        // This clears every listener on the Button, including any added elsewhere, not only
        // OnClick.
        this.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public void OnClick()
    {
        UIBank.Buy(good);
    }
}
