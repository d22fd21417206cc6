// The attribute types that towers, projectiles and enemies can carry
public enum DamageAttribute
{
    Stealth
}
