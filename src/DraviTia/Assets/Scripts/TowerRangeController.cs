using UnityEngine;

// Script to manage range display, detection, and visual appearance
public class TowerRangeController : MonoBehaviour
{
    // Object references
    [HeaderAttribute("Object References")]
    Tower parentTower;
    CircleCollider2D circleCollider;
    SpriteRenderer rangeDisplay;

    [HeaderAttribute("Range Parameters")]
    private float rangeRadius = 2.5f;

    /// <summary>
    /// GetComponentInParent and GetComponentInChildren also check this object itself, so
    /// rangeDisplay is the first SpriteRenderer found from here down.
    /// </summary>
    private void Awake()
    {
        // Setup pointers
        parentTower = GetComponentInParent<Tower>();
        circleCollider = GetComponent<CircleCollider2D>();
        rangeDisplay = GetComponentInChildren<SpriteRenderer>();

        // The range starts hidden and appears only through ShowRangeDisplay.
        HideRangeDisplay();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Check if enemy. If it is, start hunting it
        if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // Enemies are tracked only for attack towers, and other parents ignore them.
            if (parentTower is AttackTower)
            {
                ((AttackTower)parentTower).AddEnemyToTracking(collision.gameObject.GetComponent<Enemy>());
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Check if enemy. If it is, stop hunting it
        if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            if (parentTower is AttackTower)
            {
                ((AttackTower)parentTower).RemoveEnemyFromTracking(collision.gameObject.GetComponent<Enemy>());
            }
        }
    }

    /// <summary>
    /// Sets the value of the tower range circle collider
    /// </summary>
    /// <param name="value">The new value of the tower's range</param>
    public void SetTowerDetectionRange(float value)
    {
        // The display scale is the diameter, so a radius of 2.5 gives a scale of 5.
        rangeRadius = value;
        circleCollider.radius = rangeRadius;
        rangeDisplay.transform.localScale = new Vector3(rangeRadius * 2.0f, rangeRadius * 2.0f, 1.0f);
    }

    // Make the range display visible
    public void ShowRangeDisplay()
    {
        rangeDisplay.enabled = true;
    }

    // Make the range display invisible
    public void HideRangeDisplay()
    {
        rangeDisplay.enabled = false;
    }

    // Makes the range indicator a translucent white denoting that building here is valid
    public void SetRangeDisplayValid()
    {
        // Alpha 0.125 keeps the overlay faint so the map stays visible beneath it.
        rangeDisplay.color = new Color(1.0f, 1.0f, 1.0f, 0.125f);
    }

    // Makes the range indicator a translucent red denoting that building here is invalid
    public void SetRangeDisplayInvalid()
    {
        rangeDisplay.color = new Color(1f, 0f, 0f, 0.125f);
    }

    /// <summary>
    /// rangeRadius keeps its 2.5 default until SetTowerDetectionRange is called.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, rangeRadius);
    }
}
