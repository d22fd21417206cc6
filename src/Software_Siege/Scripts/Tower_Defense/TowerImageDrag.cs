/*
 * Cursor-following image of the tower being placed, with a child range circle tinted white or red.
 * The colour depends on whether TowerDefenseManager reports a valid placement spot.
 * placementIsValid caches the last result, so the colour and log message change only on a
 * transition. SetTower copies the tower's sprite, colour and range onto the preview.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class TowerImageDrag : MonoBehaviour
{
    private Image towerImage;
    private Mouse cm;
    private bool isVisible;

    private float rangeRadius = 2.5f;
    [Header("Range and Placement Display Parameters")]
    private Image rangeDisplay;
    private bool placementIsValid;

    private TowerDefenseManager towerDefenseManager;

    void Awake()
    {
        towerImage = GetComponent<Image>();
        // The range circle must be the first child and carry an Image.
        rangeDisplay = transform.GetChild(0).GetComponent<Image>();

        towerDefenseManager = GameObject.FindObjectOfType<TowerDefenseManager>();
    }

    void Start()
    {
        cm = Mouse.current;

        SetVisibility(false);
    }

    void Update()
    {
        if (isVisible)
        {
            transform.position = cm.position.ReadValue();
            bool currentPlacementValid = towerDefenseManager.IsValidTowerPlacementLocation();
            // Both branches compare with the cached flag, so a steady state causes no repeated
            // recolouring.
            if (currentPlacementValid && !placementIsValid)
            {
                SetRangeDisplayValid();
            }
            else if(!currentPlacementValid && placementIsValid)
            {
                SetRangeDisplayInvalid();
            }
        }
    }

    public void SetVisibility(bool visible)
    {
        isVisible = visible;
        towerImage.enabled = isVisible;

        // Validity is checked even when hiding, so the cached colour stays current for the next
        // show.
        bool currentPlacementValid = towerDefenseManager.IsValidTowerPlacementLocation();
        if (currentPlacementValid && !placementIsValid)
        {
            SetRangeDisplayValid();
        }
        else if (!currentPlacementValid && placementIsValid)
        {
            SetRangeDisplayInvalid();
        }

        if (isVisible)
        {
            ShowRangeDisplay();
        }
        else
        {
            HideRangeDisplay();
        }
    }

    public void SetTower(TowerStatsSO tower)
    {
        towerImage.sprite = tower.towerSprite;
        towerImage.color = tower.towerColor;
        SetTowerDetectionRange(tower.towerRange);
    }

    public void SetTowerDetectionRange(float value)
    {
        RectTransform rectTransform = rangeDisplay.GetComponent<RectTransform>();

        // Range counts in tower-image widths and is doubled for a diameter: range 2.5 with a
        // 40-pixel image gives a 200-pixel circle.
        float pixels = value * 2 * towerImage.rectTransform.rect.width;

        rectTransform.sizeDelta = new Vector2(pixels, pixels);
    }

    public void ShowRangeDisplay()
    {
        rangeDisplay.enabled = true;
    }
    
    public void HideRangeDisplay()
    {
        rangeDisplay.enabled = false;
    }

    public void SetRangeDisplayValid()
    {
        Debug.Log("VALID");
        placementIsValid = true;
        // White and red both use alpha 0.125, so the circle stays faint.
        rangeDisplay.color = new Color(1f, 1f, 1f, 0.125f);
    }

    public void SetRangeDisplayInvalid()
    {
        Debug.Log("INVALID");
        placementIsValid = false;
        rangeDisplay.color = new Color(1f, 0f, 0f, 0.125f);
    }
}
