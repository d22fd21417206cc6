/*
 * Lets the player drag a tower from a store entry onto the map. Update polls the mouse: a press
 * while the pointer is over an affordable entry hands the tower type to the manager and shows the
 * drag image. The release asks the manager to place the tower, clears the placement type and hides
 * the image, then selects the new tower if it was placed. Affordability is recomputed on each cash
 * change the manager reports, and the name and price turn green or red to match.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

public class StoreTowerButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TowerStatsSO storedTower;
    public TowerDefenseManager towerDefenseManager;
    private TowerImageDrag towerImageDrag;

    private Image buttonImage;
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descriptionText;
    private bool purchaseable;
    private bool cursorInRect = false;

    private bool currentlyPlacing = false;
    private Image towerImageComponent;

    private Mouse cm;

    void Awake()
    {
        foreach (Image component in GetComponentsInChildren<Image>())
        {
            if (component.gameObject.name.Equals("TowerImage"))
            {
                towerImageComponent = component;
            }
        }

        // Finds the first active instance in the scene; the cash-change subscription below needs
        // it, so a scene without a TowerDefenseManager throws here.
        towerDefenseManager = GameObject.FindObjectOfType<TowerDefenseManager>();
        towerImageDrag = GameObject.FindObjectOfType<TowerImageDrag>();

        towerDefenseManager.OnPlayerCashChanged.AddListener(CheckPurchaseable);
    }

    void Start()
    {
        cm = Mouse.current;
        SetTowerDataDisplay();
        CheckPurchaseable();
    }

    // Update is called once per frame
    void Update()
    {
        if (cm.leftButton.wasPressedThisFrame)
        {
            if (cursorInRect && purchaseable)
            {
                towerDefenseManager.SetPlacementTowerType(storedTower);
                towerImageDrag.SetTower(storedTower);
                towerImageDrag.SetVisibility(true);
                currentlyPlacing = true;
            }
        }
        else if (cm.leftButton.wasReleasedThisFrame)
        {
            // Only the entry that began the drag reacts to the release, since every store button
            // polls the same mouse.
            if (currentlyPlacing)
            {
                Debug.Log("Attempting to place tower");
                bool placed = towerDefenseManager.PlaceTower();
                towerDefenseManager.SetPlacementTowerType(null);
                towerImageDrag.SetVisibility(false);
                currentlyPlacing = false;
                if (placed)
                {
                    towerDefenseManager.SelectTowerAtMouseCursor();
                }
            }
        }
    }

    private void SetTowerDataDisplay()
    {
        nameText.text = storedTower.towerName;
        descriptionText.text = storedTower.towerDescription;
        priceText.text = string.Format("{0:n0}", storedTower.towerCost);
        towerImageComponent.sprite = storedTower.towerSprite;
        towerImageComponent.color = storedTower.towerColor;
    }

    private void CheckPurchaseable()
    {
        // An entry is affordable when cash is at least the cost; for example, 500 cash buys a
        // 500-cost tower but not a 501-cost one.
        SetPurchaseable((towerDefenseManager.playerCash >= this.storedTower.towerCost));
    }

    private void SetPurchaseable(bool val)
    {
        this.purchaseable = val;
        Color temp;
        if (this.purchaseable)
        {
            temp = Color.green;
        }
        else
        {
            temp = Color.red;
        }

        priceText.color = temp;
        nameText.color = temp;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        cursorInRect = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        cursorInRect = false;
    }
}
